// Stand-ins for Unity Standard Assets' UnityStandardAssets.Cameras.ProtectCameraFromWallClip and
// UnityStandardAssets.Characters.FirstPerson.FirstPersonController. The player prefab holds them and the
// scripts only fetch them and switch them on, so they are empty behaviours here.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class ProtectCameraFromWallClip : MonoBehaviour
    {
    }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
    }
}
