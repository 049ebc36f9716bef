// Stand-in for NIFTY Cloud Mobile Backend push (NCMB.NCMBManager); does nothing.
using UnityEngine;

namespace NCMB {
    public class NCMBManager : MonoBehaviour {
    }
}
