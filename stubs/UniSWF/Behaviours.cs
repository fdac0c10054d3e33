// Stand-in for UniSWF's player components (pumpkin.swf; UniSWF is not here): a MovieClipBehaviour loads
// clips ("file.swf:symbol") and plays those not on a stage; a MovieClipOverlayCameraBehaviour holds the
// overlay Stage and plays the clips on it, a frame per engine frame.
using System.Collections.Generic;
using pumpkin.display;
using UnityEngine;

namespace pumpkin.swf
{
    public class MovieClipBehaviour : MonoBehaviour
    {
        public MovieClip movieClip;
        readonly List<MovieClip> m_Loaded = new List<MovieClip>();

        public MovieClip loadMovieClip(string path)
        {
            movieClip = new MovieClip(path.Substring(path.LastIndexOf(':') + 1));
            m_Loaded.Add(movieClip);
            return movieClip;
        }

        void Update()
        {
            foreach (MovieClip clip in m_Loaded)
                if (clip.parent == null) clip.Advance();
        }
    }

    public class MovieClipOverlayCameraBehaviour : MonoBehaviour
    {
        public static MovieClipOverlayCameraBehaviour instance;
        public Stage stage = new Stage();

        void Awake() { instance = this; }
        void OnDestroy() { if (instance == this) instance = null; }
        void Update() { stage.Advance(); }
    }
}
