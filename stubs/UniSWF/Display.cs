// Stand-in for UniSWF's display list (pumpkin.display; UniSWF, a Flash-movie renderer, is not here): display
// objects keep their state and a MovieClip keeps its playhead; nothing is drawn. The movies' content is not
// here either, so a named child a clip is asked for is a blank clip made on first lookup.
using System;
using System.Collections.Generic;
using pumpkin.events;

namespace pumpkin.display
{
    public class DisplayObject
    {
        public string name;
        public float x, y, scaleX = 1f, scaleY = 1f;
        public DisplayObjectContainer parent;
    }

    public class DisplayObjectContainer : DisplayObject
    {
        readonly List<DisplayObject> m_Children = new List<DisplayObject>();
        public bool mouseChildrenEnabled = true;

        public DisplayObject addChild(DisplayObject child)
        {
            if (child.parent != null) child.parent.m_Children.Remove(child);
            child.parent = this;
            m_Children.Add(child);
            return child;
        }

        public virtual DisplayObject getChildByName(string childName)
        {
            return m_Children.Find(c => c.name == childName);
        }

        // Moves every clip in this subtree on by one frame.
        internal virtual void Advance()
        {
            foreach (DisplayObject c in m_Children.ToArray())
                if (c is DisplayObjectContainer d) d.Advance();
        }
    }

    public class Stage : DisplayObjectContainer { }

    // A timeline: plays from frame 1, one frame per Advance, back to 1 after totalFrames (0: length
    // unknown, never wraps); a frame script runs when the playhead enters its frame.
    public class MovieClip : DisplayObjectContainer
    {
        public int totalFrames;
        public float srcWidth, srcHeight;
        public int currentFrame { get; private set; } = 1;
        public string currentLabel { get; private set; }
        public bool isPlaying { get; private set; } = true;
        readonly Dictionary<int, Action<CEvent>> m_Scripts = new Dictionary<int, Action<CEvent>>();

        public MovieClip(string symbolName = null) { name = symbolName; }

        public override DisplayObject getChildByName(string childName)
        {
            return base.getChildByName(childName) ?? addChild(new MovieClip(childName));
        }

        public void addFrameScript(int frame, Action<CEvent> script) { m_Scripts[frame] = script; }
        public void play() { isPlaying = true; }
        public void stop() { isPlaying = false; }
        public void gotoAndStop(string label) { isPlaying = false; currentLabel = label; }

        internal override void Advance()
        {
            if (isPlaying) Enter(totalFrames > 0 && currentFrame >= totalFrames ? 1 : currentFrame + 1);
            base.Advance();
        }

        void Enter(int frame)
        {
            if (frame == currentFrame) return;
            currentFrame = frame;
            if (m_Scripts.TryGetValue(frame, out Action<CEvent> script)) script(new CEvent(this));
        }
    }
}
