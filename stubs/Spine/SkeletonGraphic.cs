// Stand-in for the Spine runtime (spine-unity; not the library): a small own implementation written from
// the game's calls. A renderer stand-in with a skeleton of named slots; the animations and slot colours
// it is told are not kept, nothing is animated or drawn.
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

    public class AnimationState
    {
        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
        }

        public void AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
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
        }
    }
}
