/*
 * Holds one game's scatter and reel settings. They are set once in the constructor and afterwards
 * read only through getter methods. SlotsRule.GetRule creates a new instance of this class each
 * time it is called.
 */
using System;
using System.Collections.Generic;

namespace Data
{
    public class SlotRule
    {
        private List<int> scatterList;
        private int scatterLimit;
        private int reelsLimit;
        private int additionalReel;
        private bool playOnSupergame;
        private bool isForceStop;
        private bool isNovomatic;
        private string superSpeedSound;


        /// <summary>
        /// Callers that omit the optional arguments get force stop and the Novomatic flag both set
        /// to true, and a null super-speed sound.
        /// </summary>
        public SlotRule(List<int> _scatterList, int _scatterLimit, int _reelsLimit,
                        int _additionalReel, bool _playOnSupergame, bool _isForceStop = true,
                        bool _isNovomatic = true, String _superSpeedSound = null)
        {
            scatterList = _scatterList;
            scatterLimit = _scatterLimit;
            reelsLimit = _reelsLimit;
            additionalReel = _additionalReel;
            playOnSupergame = _playOnSupergame;
            isForceStop = _isForceStop;
            isNovomatic = _isNovomatic;
            superSpeedSound = _superSpeedSound;
        }

        /// <summary>
        /// Returns the stored list itself rather than a copy, so any change a caller makes to it
        /// also changes this rule.
        /// </summary>
        public List<int> GetScattersList()
        {
            return scatterList;
        }

        public int GetScattersLimit()
        {
            return scatterLimit;
        }

        public int GetReelsLimit()
        {
            return reelsLimit;
        }

        public int GetAdditionalReel()
        {
            return additionalReel;
        }

        public bool IsPlayOnSupergame()
        {
            return playOnSupergame;
        }

        public bool IsForceStop()
        {
            return isForceStop;
        }

        public bool IsNovomatic()
        {
            return isNovomatic;
        }

        /// <summary>
        /// Returns null unless a sound name was passed to the constructor.
        /// </summary>
        public String GetSuperSpeedSound()
        {
            return superSpeedSound;
        }
    }
}
