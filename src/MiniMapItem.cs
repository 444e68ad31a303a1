using UnityEngine;

/// <summary>
/// Spawns a minimap marker for a target; the marker is destroyed whenever this component is
/// disabled.
/// </summary>
public class MiniMapItem : MonoBehaviour
{
    public bool IsPlayer;
    public bool FollowThisTranform;
    public Transform Target;
    public GameObject RepresentativePrefab;
    public bool FollowRotation;
    public bool FollowPosition;

    GameObject RepresentativeInst;
    // Start is called before the first frame update
    void Start()
    {
        // Without a target and without following itself, Target stays null and the Instantiate
        // below throws.
        if (FollowThisTranform && Target == null)
            Target = transform;

        RepresentativeInst = Instantiate(RepresentativePrefab, Target.position, Target.rotation);

        // Requires MiniMapBehavior to have run Awake already, or instance is null here.
        if (IsPlayer)
            MiniMapBehavior.instance.AssignTarget(Target);
    }

    // Update is called once per frame
    void Update()
    {
        if (Target == null)
            return;

        if (RepresentativeInst == null)
            RepresentativeInst = Instantiate(RepresentativePrefab, Target.position, Target.rotation);

        if (FollowPosition)
        {
            RepresentativeInst.transform.position = Target.position;
        }
        if (FollowRotation)
        {
            RepresentativeInst.transform.rotation = Target.rotation;
        }
    }

    /// <summary>
    /// Disabling destroys the marker; Start does not run again, so Update makes a new one once the
    /// component is enabled again.
    /// </summary>
    private void OnDisable()
    {
        Destroy(RepresentativeInst);
    }
}
