using UnityEngine;

/// <summary>
/// Turns the renderer on or off by horizontal distance to the scene cameras.
/// </summary>
public class MeshDrawDist : MonoBehaviour {

	public Camera[] AllCams;
	public MeshRenderer m_MeshRenderer;
	public float DistThreshold=100.0f;
	void Start () {
	
		// The camera list is captured once, so cameras created later are not checked.
		AllCams=Object.FindObjectsOfType<Camera>();
		m_MeshRenderer=GetComponent<MeshRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		CheckVisiablity();
	}
	void CheckVisiablity ()
	{
		if(m_MeshRenderer==null)
			return;
		for (int i = 0; i < AllCams.Length; i++) {
			// Y is zeroed on both positions, so height differences are ignored.
			Vector3 objPos=new Vector3(transform.position.x,0,transform.position.z);
			Vector3 camPOs=new Vector3(AllCams[i].transform.position.x,0,AllCams[i].transform.position.z);
			float dist=Vector3.Distance(objPos,camPOs);
			if(dist>DistThreshold)
			{
				m_MeshRenderer.enabled=false;
			}
			else
			{
				// One near camera is enough; later far ones do not hide it again.
				m_MeshRenderer.enabled=true;
				break;
			}
		}
		
	}
}
