// Stand-in for GAF's GAF.Core.GAFMovieClip: nothing is drawn; the clip only keeps time.
// Host set-up: clip.RegisterSequence("idle", 15, 44, true) on the prefab or scene object (the list
// is copied by Instantiate; indexes follow registration order). In Update the clip advances at 30
// frames per second (scaled time), fires addTrigger callbacks on each frame it enters (the frame
// jumped to included), loops a looping sequence and stops at the end of another, raising
// on_stop_play. setSequence leaves the sequence alone if it is already playing (an ended one
// starts again). A frame outside every sequence (gotoAndPlay on a clip without any) plays on
// without end.
using System;
using System.Collections.Generic;
using GAF.Assets;
using GAFInternal.Core;
using UnityEngine;

namespace GAF.Core
{
    [Serializable]
    public class GAFSequence
    {
        public string name;
        public uint firstFrame;
        public uint lastFrame;
        public bool loop;
    }

    public class GAFMovieClip : GAFBaseClip, IGAFMovieClip
    {
        public const float frameRate = 30f;

        public List<GAFSequence> sequences = new List<GAFSequence>();

        public event Action<IGAFMovieClip> on_stop_play;

        private GAFAnimationAsset _asset = new GAFAnimationAsset();
        private List<KeyValuePair<uint, Action<GAFBaseClip>>> _triggers = new List<KeyValuePair<uint, Action<GAFBaseClip>>>();
        private int _sequence = -1;
        private uint _frame;
        private bool _playing;
        private float _time;

        public GAFAnimationAsset asset
        {
            get { return _asset; }
        }

        public uint currentFrame
        {
            get { return _frame; }
        }

        public bool isPlaying
        {
            get { return _playing; }
        }

        /// <summary>Host set-up: a named frame range of this clip.</summary>
        public void RegisterSequence(string name, uint firstFrame, uint lastFrame, bool loop)
        {
            sequences.Add(new GAFSequence { name = name, firstFrame = firstFrame, lastFrame = lastFrame, loop = loop });
        }

        public void setSequence(string sequenceName, bool playImmediately)
        {
            int index = sequences.FindIndex(s => s.name == sequenceName);
            if (index < 0 || (index == _sequence && _playing)) return;
            _sequence = index;
            _playing = playImmediately;
            _time = 0f;
            GoTo(sequences[index].firstFrame);
        }

        public void gotoAndPlay(uint frame)
        {
            if (_sequence < 0 || !Contains(sequences[_sequence], frame))
            {
                _sequence = sequences.FindIndex(s => Contains(s, frame));
            }
            _playing = true;
            _time = 0f;
            GoTo(frame);
        }

        public int addTrigger(Action<GAFBaseClip> callback, uint frame)
        {
            _triggers.Add(new KeyValuePair<uint, Action<GAFBaseClip>>(frame, callback));
            return _triggers.Count - 1;
        }

        public void removeAllTriggers()
        {
            _triggers.Clear();
        }

        public uint getCurrentSequenceIndex()
        {
            return (uint)Math.Max(_sequence, 0);
        }

        public string sequenceIndexToName(uint index)
        {
            return index < sequences.Count ? sequences[(int)index].name : string.Empty;
        }

        private void Update()
        {
            _time += Time.deltaTime;
            while (_playing && isActiveAndEnabled && _time >= 1f / frameRate)
            {
                _time -= 1f / frameRate;
                GAFSequence sequence = _sequence >= 0 ? sequences[_sequence] : null;
                if (sequence == null || _frame < sequence.lastFrame)
                {
                    GoTo(_frame + 1);
                }
                else if (sequence.loop)
                {
                    GoTo(sequence.firstFrame);
                }
                else
                {
                    _playing = false;
                    if (on_stop_play != null) on_stop_play(this);
                }
            }
            if (!_playing) _time = 0f;
        }

        private void GoTo(uint frame)
        {
            _frame = frame;
            foreach (KeyValuePair<uint, Action<GAFBaseClip>> trigger in _triggers.ToArray())
            {
                if (trigger.Key == frame) trigger.Value(this);
            }
        }

        private static bool Contains(GAFSequence sequence, uint frame)
        {
            return frame >= sequence.firstFrame && frame <= sequence.lastFrame;
        }
    }
}
