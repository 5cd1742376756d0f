// Stand-in for the Spine runtime's SkeletonAnimation (a skeletal animation renderer): only the
// skin that Reset applies, printed as a player would see it.
using UnityEngine;

namespace Spine
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public string initialSkinName;

        public string Skin { get; private set; }

        public void Reset()
        {
            Skin = initialSkinName;
            Host.Print(name + ": skin " + Skin);
        }
    }
}
