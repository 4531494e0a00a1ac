// Stand-in for uLink's NetworkInterpolatedTransform utility script: the observed component of a
// missile's view. The owner writes position and rotation; other peers apply them as they arrive
// (the real script buffers states and plays them back interpolationBackTime seconds late).
using UnityEngine;

public class NetworkInterpolatedTransform : MonoBehaviour
{
    public double interpolationBackTime = 0.1;

    void uLink_OnSerializeNetworkView(uLink.BitStream stream, uLink.NetworkMessageInfo info)
    {
        Vector3 position = transform.position;
        Quaternion rotation = transform.rotation;
        stream.Serialize(ref position);
        stream.Serialize(ref rotation);
        if (!stream.isWriting)
        {
            transform.position = position;
            transform.rotation = rotation;
        }
    }
}
