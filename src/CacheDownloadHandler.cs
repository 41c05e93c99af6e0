using UnityEngine;

// Only its type is used (a field of ButtonStartCont's).
public class CacheDownloadHandler : MonoBehaviour
{
}
