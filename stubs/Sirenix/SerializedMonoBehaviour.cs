// Stand-in for the inspector package (Sirenix.OdinInspector): in the editor it serializes what the
// engine can't, such as dictionaries; here the host sets those fields itself.
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public class SerializedMonoBehaviour : MonoBehaviour
    {
    }
}
