/*
 * A blank window whose constructor only runs the designer layout.
 */
using System.Windows.Forms;
namespace FullRead
{
    public partial class BookForm : Form
    {
        public BookForm()
        {
            InitializeComponent();
        }
    }
}
