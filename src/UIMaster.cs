/*
 * Base for NGUI windows. Its Awake sets the panel depth from the PrefabName entry named like the
 * concrete class, and on 19.5:9 screens shifts chosen transforms by fixed offsets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIMaster : GameEventHandler {
    //--------------------------------
    // Editor Assign Members
    public PrefabName UIType;

    public List<Transform> targetTransform;
    public List<Vector3> movePosition;

    [HideInInspector]
    public UIPanel mPanel;

    // Use this for initialization
    public virtual void Awake()
    {
        mPanel = gameObject.GetComponent<UIPanel>();
        if (mPanel != null)
        {
            string[] names = System.Enum.GetNames(typeof(PrefabName));

            // If no enum name matches the class name, depth stays 0; for example, a UI_Main
            // subclass takes the value of PrefabName.UI_Main.
            int selected = 0;
            string currentClassName = this.GetType().Name;

            for (int i = 0; i < names.Length; i++)
            {
                if (names[i].Equals(currentClassName))
                {
                    // Depth is the enum's numeric value, which equals its position only if no
                    // member sets an explicit value.
                    PrefabName result = (PrefabName)System.Enum.Parse(typeof(PrefabName), names[i]);
                    selected = (int)result;
                    break;
                }
            }

            mPanel.depth = selected;
        }

        if (EventSingleton<GameManager>.Instance.currentResolution == ResolutionType.resolution_19_5v9)
        {
            // Offsets apply only when both lists have the same nonzero length, and each is added
            // once to the current local position.
            if (targetTransform != null && targetTransform.Count > 0 && targetTransform.Count == movePosition.Count)
            {
                ChangePosition();
            }
        }
    }

    void ChangePosition()
    {
        for (int i = 0; i < targetTransform.Count; i++)
        {
            Vector3 targetPos = targetTransform[i].localPosition + movePosition[i];
            targetTransform[i].localPosition = targetPos;
        }
    }

    public override void HandleGameEvent(GameEvent ge)
    {
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
