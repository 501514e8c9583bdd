using UnityEngine;
using UnityEngine.AI;

public class lookAtDest : MonoBehaviour
{

    public Transform Target;
    
    public bool smooth = true;
    public float damping = 6.0f;
    public TakeRotationFrom ArrowFrom;
    int counter;
    void Start()
    {
   }

    void LateUpdate()
    {
        // Make my z-axis forward point at the destination.
        if (Target != null)
        {
            if (smooth)
            {
                // Look at and dampen the rotation
                Vector3 direction = Target.position - transform.position;
                direction.y = 0;     // keep only the horizontal direction
                Quaternion rotation = Quaternion.LookRotation(direction);
                // Each frame turns deltaTime*damping of the remaining angle: at 60 fps with
                // damping 6, that is 10% per frame.
                transform.rotation =Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);

            }
            else
            {
                // Just lookat
                transform.LookAt(Target);
            }
            
            
            // Called after this transform has turned, so it sees this frame's rotation.
            if (ArrowFrom)
                ArrowFrom.UpdateRotation();

        }
    }
}
