using UnityEngine;

public class FixTransform : MonoBehaviour
{
	public enum TRANS
	{
		Pos,
		Rot,
		Scl,
	}
	public Vector3 vtPos;
	public Vector3 vtRot;
	public Vector3 vtScl;
	public TRANS trans;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (trans == TRANS.Pos) transform.localPosition = vtPos;
		else if (trans == TRANS.Rot) transform.localEulerAngles = vtRot;
		else transform.localScale = vtScl;
	}
}
