/*
 * Per-target layout data read by PwSetResolution: per-ratio scales used when enableScale is on,
 * and per-ratio local positions that SetPosition applies to containerTransform. Start applies the
 * position for the current resolution, and PwSetResolution calls SetPosition again during its
 * pass.
 */
using UnityEngine;

public class SetResolutionItem : MonoBehaviour
{
	public Transform containerTransform;
	public bool enableScale = true;
	public bool enablePosition = true;
	public Vector3 v3Scale_4v3 = Vector3.one;
	public Vector3 v3Scale_16v10 = Vector3.one;
	public Vector3 v3Scale_18v9 = Vector3.one;
	public Vector3 v3Scale_18_5v9 = Vector3.one;
	public Vector3 v3Scale_19_5v9 = Vector3.one;

	public Vector3 v3Pos_16v9 = Vector3.zero;
	public Vector3 v3Pos_4v3 = Vector3.zero;
	public Vector3 v3Pos_16v10 = Vector3.zero;
	public Vector3 v3Pos_18v9 = Vector3.zero;
	public Vector3 v3Pos_18_5v9 = Vector3.zero;
	public Vector3 v3Pos_19_5v9 = Vector3.zero;

	void Start()
	{
		// Needs GameManager.Instance to exist by the time Start runs.
		SetPosition(GameManager.Instance.currentResolution);
	}

	public void SetPosition(ResolutionType resType)
	{
		// Nothing moves without a container or with enablePosition off. An unlisted resolution
		// leaves the position as it is.
		if (containerTransform == null || !enablePosition)
			return;

		switch (resType)
		{
			case ResolutionType.resolution_16v9: containerTransform.localPosition = v3Pos_16v9; break;
			case ResolutionType.resolution_4v3: containerTransform.localPosition = v3Pos_4v3; break;
			case ResolutionType.resolution_16v10: containerTransform.localPosition = v3Pos_16v10; break;
			case ResolutionType.resolution_18v9: containerTransform.localPosition = v3Pos_18v9; break;
			case ResolutionType.resolution_18_5v9: containerTransform.localPosition = v3Pos_18_5v9; break;
			case ResolutionType.resolution_19_5v9: containerTransform.localPosition = v3Pos_19_5v9; break;
		}
	}
}
