/*
 * Plays the rows of a PlayerList one after another on a background thread, while the list may
 * still be downloading. Each play call starts a new pass, marked by a fresh token object. stop or
 * a later play replaces the pass field, and the old thread sees the mismatch within about 50 ms
 * and ends. The Audio in use is shared with the calling thread under lock(this), and onplay and
 * onstop are sent back through the SynchronizationContext captured in play.
 */
using System;
using System.Threading;
using Microsoft.DirectX.AudioVideoPlayback;

namespace FullRead
{
    /// <summary>
    /// 播放器
    /// 在自己的线程中按顺序播放播放列表各行的音频，事件在调用play的线程（界面线程）中触发
    /// </summary>
    public class Player
    {
        public delegate void EventDelegate();

        public EventDelegate onplay;
        public EventDelegate onstop;
        public PlayerList playerlist;
        public bool loop = false;

        // The pass now playing; a pass whose object is no longer here ends.
        private object pass;
        private Audio audio;
        private int volume = 0;
        private bool paused = false;
        private SynchronizationContext context;

        /// <summary>
        /// 正在播放（未暂停）
        /// </summary>
        public bool Playing
        {
            get
            {
                lock (this)
                {
                    return audio != null && !paused;
                }
            }
        }

        /// <summary>
        /// 音量，-10000静音到0最大
        /// </summary>
        public int Volume
        {
            get { return volume; }
            set
            {
                lock (this)
                {
                    volume = value;
                    if (audio != null)
                    {
                        audio.Volume = value;
                    }
                }
            }
        }

        /// <summary>
        /// 暂停后继续播放，否则从播放列表的第一行开始播放
        /// </summary>
        public void play()
        {
            lock (this)
            {
                if (paused && audio != null)
                {
                    paused = false;
                    audio.Play();
                    return;
                }
            }
            // The old pass is ended first and the list is cleared, so the new pass waits on row 0
            // until createPlayerList_Action supplies rows.
            stop();
            playerlist.reset();
            // This is captured on the calling thread. Where that thread has no context it is null,
            // and the events then run on the player thread.
            context = SynchronizationContext.Current;
            object token = new object();
            pass = token;
            Thread thread = new Thread(delegate () { run(token); });
            thread.IsBackground = true;
            thread.Start();
        }

        public void Pause()
        {
            lock (this)
            {
                if (audio != null)
                {
                    audio.Pause();
                    paused = true;
                }
            }
        }

        public void stop()
        {
            pass = null;
        }

        private void raise(EventDelegate handler)
        {
            if (handler == null)
            {
                return;
            }
            if (context != null)
            {
                // Send blocks the player thread until the handler has finished running.
                context.Send(delegate { handler(); }, null);
            }
            else
            {
                handler();
            }
        }

        private void run(object token)
        {
            do
            {
                // A looped pass restarts at row 0 of the same list, with no reset.
                for (int index = 0; pass == token; index++)
                {
                    PlayerList.Row row = waitrow(index, token);
                    if (row == null)
                    {
                        break;
                    }
                    playrow(row, index, token);
                }
                raise(onstop);
            }
            // After a pass that ended by itself, loop starts it again (onstop sets loop).
            while (loop && pass == token);
        }

        /// <summary>
        /// 等待第index行的音频，列表结束或停止时返回null
        /// </summary>
        private PlayerList.Row waitrow(int index, object token)
        {
            while (pass == token)
            {
                bool end;
                // Polls every 50 ms. A row not yet created or not yet downloaded keeps it waiting,
                // while end means the list is finished and has no file for this index.
                PlayerList.Row row = playerlist.row(index, out end);
                if (end)
                {
                    return null;
                }
                if (row != null && row.file != null)
                {
                    return row;
                }
                Thread.Sleep(50);
            }
            return null;
        }

        private void playrow(PlayerList.Row row, int index, object token)
        {
            // These fields are published on the list, so other code can read which text span is
            // playing and how many rows have started; play_count counts from 1.
            playerlist.startpoint = row.start;
            playerlist.length = row.length;
            playerlist.play_count = index + 1;
            Audio current = new Audio(row.file);
            ManualResetEvent ended = new ManualResetEvent(false);
            // The event set by Ending lets the loop below notice, within 50 ms, either the end of
            // the row or a change of pass.
            current.Ending += delegate { ended.Set(); };
            lock (this)
            {
                audio = current;
                paused = false;
                current.Volume = volume;
                current.Play();
            }
            raise(onplay);
            while (!ended.WaitOne(50) && pass == token)
            {
            }
            lock (this)
            {
                current.Stop();
                current.Dispose();
                // A newer pass may already have set its own audio, so only this row's own
                // reference is cleared.
                if (audio == current)
                {
                    audio = null;
                    paused = false;
                }
            }
        }
    }
}
