/*
 * Moves the minimap object each frame to track Target, copying its X and Z but keeping its own
 * height, and turning to face straight down along the target's heading. Other code sets the target
 * through the static instance that Awake fills.
 */
using UnityEngine;

public class MiniMapBehavior : MonoBehaviour
{

    public static MiniMapBehavior instance;
    public bool FollowTargetPosition;
    public bool FollowTargetRotation;
    public Transform Target;

    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Target == null)
            return;

        if (FollowTargetPosition)
        {
            transform.position = new Vector3(Target.transform.position.x, transform.position.y, Target.position.z);
        }
        if (FollowTargetRotation)
        {
            // A pitch of 90 looks straight down, and the yaw follows the target with a 90 degree
            // offset; for example, a target yaw of 30 gives 120.
            transform.rotation = Quaternion.Euler(90f, Target.eulerAngles.y + 90f, 0f);
        }
    }

    public void AssignTarget(Transform target_)
    {
        Target = target_;
    }
}
