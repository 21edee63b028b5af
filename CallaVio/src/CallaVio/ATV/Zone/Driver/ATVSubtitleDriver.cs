/*
 * Shows subtitle entries one at a time through a small state machine and passes them to a
 * message-center object with SendMessage. NONE loads the next entry and moves to READY. READY
 * shows the entry once the timer passes its start. VISIABLE hides it once the timer passes its end
 * and returns to NONE. After the last entry is hidden, the state becomes FINISH and Update does
 * nothing until Reset. An entry is not loaded until the one before it has been hidden.
 */
using UnityEngine;

using CallaVio.UniCAE;
using CallaVio.UniCAE.Logger;
using CallaVio.ATV.Shared;

namespace CallaVio.ATV.Zone.Driver
{
    public class ATVSubtitleDriver
    {
        private enum State
        {
            NONE    = 0,
            READY   = 1,
            VISIABLE= 2,
            FINISH  =3 
        }

        private GameObject      messageCenter;

        private AtvBlock4SRT    block;

        private int             currentIndex;

        private AtvSRTNode      srt;

        private State           state;

        #region Public Interface

        public ATVSubtitleDriver()
        {

        }

        public void UseBlock(AtvBlock4SRT _block)
        {
            block = _block;
        }

        public void Bind(GameObject _messageCenter)
        {
            messageCenter = _messageCenter;
        }

        public void Reset()
        {
            state = State.NONE;
            currentIndex = 0;
        }

		public void Clean()
		{
			// Reset alone does not remove a subtitle already on screen; Clean also sends the hide
			// message.
			Reset();
            OnSubtitlesHide();
		}

        public void Update(float _timer)
        {
            if (state == State.FINISH || block == null)
            {
                return;
            }

            if (currentIndex < block.items.Length)
            {
                if (state == State.NONE)
                {
                    srt = block.items[currentIndex];

                    state = State.READY;

                    // currentIndex counts the entries already loaded, so it points at the next
                    // one.
                    currentIndex++;
                }
            }
            else if (state == State.NONE)
            {
                state = State.FINISH;

                return;
            }

            // Both checks run in the same call, so a late timer can load, show and hide an entry
            // at once: start 1, end 3 and timer 4 go NONE, READY, VISIABLE and back to NONE in one
            // call.
            if (state == State.READY && _timer > srt.start)
            {
                OnSubtitlesUpdate(srt.content);

                state = State.VISIABLE;
            }

            if (state == State.VISIABLE && _timer > srt.end)
            {
                OnSubtitlesHide();

                state = State.NONE;
            }
        }

        #endregion

        #region Mothed

        private void OnSubtitlesUpdate(string _content)
        {
            CAELog.LogTrace(this, "Subtitle : " + _content);

            if (null != messageCenter)
            {
                // SendMessage calls the method of that name on the object's components; by default
                // Unity logs an error when no component has it.
                messageCenter.SendMessage("UpdateSubtitle", _content);
            }
        }

        private void OnSubtitlesHide()
        {
            CAELog.LogTrace(this, "Hide Subtitle");

            if (null != messageCenter)
            {
                messageCenter.SendMessage("HideSubtitle");
            }
        }

        #endregion
    }
}
