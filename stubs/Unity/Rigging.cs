// Stand-in of Unity's Animation Rigging package (UnityEngine.Animations.Rigging): constraints that keep the weight
// set on them and move nothing. Not the real package.
namespace UnityEngine.Animations.Rigging
{
    public abstract class RigConstraint : MonoBehaviour
    {
        // Serialized as Unity's m_Weight; public so that Instantiate copies it.
        public float m_Weight = 1f;

        public float weight
        {
            get { return m_Weight; }
            set { m_Weight = Mathf.Clamp01(value); }
        }
    }

    public class ChainIKConstraint : RigConstraint { }

    public class MultiAimConstraint : RigConstraint { }
}
