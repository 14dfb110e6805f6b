// Stand-in for Chronos, the time-control package: the global clock whose time scale the game sets
// (0 stops it, below 0 rewinds). Nothing is recorded or played back here.
using UnityEngine;

namespace Chronos
{
    public class GlobalClock : MonoBehaviour
    {
        public float localTimeScale = 1;
    }
}
