// Stand-in for the Spine runtime (spine-unity; not the library): a small own implementation written from
// the game's calls. A renderer stand-in that keeps what it is told: the animations set and queued on
// each track (with their loop flags and delays) and the slot colours; nothing is animated or drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Spine
{
    // Spine's list type: the game reads Items and calls ForEach.
    public class ExposedList<T>
    {
        public T[] Items = new T[0];
        public int Count;

        public void Add(T item)
        {
            if (Count == Items.Length)
            {
                Array.Resize(ref Items, Math.Max(4, Count * 2));
            }
            Items[Count++] = item;
        }

        public void ForEach(Action<T> action)
        {
            for (var i = 0; i < Count; i++)
            {
                action(Items[i]);
            }
        }
    }

    public class SlotData
    {
        public string Name { get; private set; }

        public SlotData(string name)
        {
            Name = name;
        }
    }

    public class Slot
    {
        public SlotData Data { get; private set; }
        public float R = 1, G = 1, B = 1, A = 1;

        public Slot(SlotData data)
        {
            Data = data;
        }

        public override string ToString()
        {
            return Data.Name;
        }
    }

    public class Skeleton
    {
        public ExposedList<Slot> Slots { get; private set; }

        public Skeleton(IEnumerable<string> slotNames)
        {
            Slots = new ExposedList<Slot>();
            foreach (var name in slotNames)
            {
                Slots.Add(new Slot(new SlotData(name)));
            }
        }
    }

    public class Animation
    {
        public string Name { get; private set; }

        public Animation(string name)
        {
            Name = name;
        }
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
    }

    public class AnimationState
    {
        // Per track: the current entry first, then the queued ones (stand-in record).
        private readonly Dictionary<int, List<TrackEntry>> _tracks = new Dictionary<int, List<TrackEntry>>();

        // Replaces the track's current animation and drops what was queued on it.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = Entry(trackIndex, animationName, loop, 0f);
            _tracks[trackIndex] = new List<TrackEntry> { entry };
            return entry;
        }

        // Queues an animation after the track's last one.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = Entry(trackIndex, animationName, loop, delay);
            List<TrackEntry> track;
            if (!_tracks.TryGetValue(trackIndex, out track))
            {
                _tracks[trackIndex] = track = new List<TrackEntry>();
            }
            track.Add(entry);
            return entry;
        }

        // Stand-in only: the current entry and the queued ones of a track, in order.

        private static TrackEntry Entry(int trackIndex, string animationName, bool loop, float delay)
        {
            return new TrackEntry { TrackIndex = trackIndex, Animation = new Animation(animationName), Loop = loop, Delay = delay };
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : Graphic
    {
        // Stand-in only: the slot names of the skeleton (Spine reads them from its data asset).
        public List<string> SlotNames = new List<string>();

        private Skeleton _skeleton;
        private AnimationState _state;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return _skeleton;
            }
        }

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return _state;
            }
        }

        // Builds the skeleton and a fresh animation state; without overwrite only when not yet built.
        public void Initialize(bool overwrite)
        {
            if (_skeleton != null && !overwrite)
            {
                return;
            }
            _skeleton = new Skeleton(SlotNames);
            _state = new AnimationState();
        }
    }

    public static class SkeletonExtensions
    {
        public static void SetColor(this Slot slot, Color color)
        {
            slot.R = color.r;
            slot.G = color.g;
            slot.B = color.b;
            slot.A = color.a;
        }
    }
}
