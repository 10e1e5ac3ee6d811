/*
 * Keeps a fixed pool of NPC objects placed ahead along the x axis and recycles them as a ring.
 * Awake builds the pool hidden. OnEnable and InGameActive reset positions, GameStart shows every
 * NPC, and GameClear hides them all. NextNpcLoad moves the oldest NPC beyond the farthest one.
 * currentNPCIndex is the ring cursor shared by NextNpcLoad and GetCurrentNPC.
 */
using UnityEngine;

using System.Collections.Generic;

public class CharacterManager : EventSingleton<CharacterManager>
{
    public int maxNPCNum;
    public GameObject parentObject;
    public GameObject gamecontroller;

    /// <summary>
    /// Ring size used in the modulo steps. It is set only when maxNPCNum is above zero, so the
    /// index methods need a non-empty pool.
    /// </summary>
    int currentNPCNum;

    float delayTime_GameStart = 3;
    int npcType = 5;

    float defaultDis = 2000;
    float charaDis = 100;
    float _CharaDisMin = 2000;
    float _CharaDisMax = 3000;

    float DummyDefaultDis = -100;
    float DummyDis = 1000;

    List<GameObject> npcs = new List<GameObject>();
    List<GameObject> dummys = new List<GameObject>();

    GameObject playerObject;

    /// <summary>
    /// Ring cursor. Starting it at maxNPCNum - 1 makes (cursor + 1) % size point at index 0 first.
    /// </summary>
    int currentNPCIndex;

    public float upGaugeSpeed;
    public float _gaugeDispoint = 0f;

    void Awake()
    {
        RegisterGameEvent(GameEventType.InGameActive, null);
        RegisterGameEvent(GameEventType.Touched, null);
        RegisterGameEvent(GameEventType.Reset_Character, null);
        RegisterGameEvent(GameEventType.ClashStart, null);
        RegisterGameEvent(GameEventType.GameStart, null);
        RegisterGameEvent(GameEventType.GameClear, null);

        _npcKillCount = 0;
        _dummycount = 4;
        _dummyKillCount = 0;
        _gaugeDispoint = 0;

        CreateNPC();
    }

    public override void OnDestroy()
    {
        UnregisterGameEvent(null);
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {
            case GameEventType.InGameActive:
                {
                    ResetNPC();

                    break;
                }
            case GameEventType.Touched:
                {
                    break;
                }
            case GameEventType.Reset_Character:
                {
                    break;
                }
            case GameEventType.ClashStart:
                {
                    break;
                }
            case GameEventType.GameStart:
                {
                    for (int i = 0; i < npcs.Count; i++)
                    {
                        npcs[i].gameObject.SetActive(true);
                        npcs[i].transform.GetChild(0).gameObject.SetActive(true);
                    }

                    break;
                }
            case GameEventType.GameClear:
                {
                    GameEnd();
                    break;
                }
        }
    }

    void OnEnable()
    {
        ResetNPC();
    }

    /// <summary>
    /// Instantiates maxNPCNum copies of the CharacterImages prefab, each with a random charaType
    /// from 1 to 12 (the int upper bound is exclusive). Each copy is hidden until GameStart.
    /// </summary>
    void CreateNPC()
    {
        npcs.Clear();

        if (maxNPCNum > 0)
        {
            currentNPCNum = maxNPCNum;
            for (int i = 0; i < maxNPCNum; i++)
            {
                npcs.Add(NGUITools.AddChild(parentObject, Resources.Load("Prefabs/CharacterImages") as GameObject));

                npcs[npcs.Count - 1].transform.GetChild(0).GetComponent<Character>().charaType = Random.Range(1, 13);
                npcs[npcs.Count - 1].transform.GetChild(0).GetComponent<Character>().ChangeChara();

                npcs[npcs.Count - 1].transform.localScale = new Vector3(1, 1, 1);
                // The random gap is multiplied by the slot index, not added up. Example: slot 0 is
                // at 2000, and slot 2 with a draw of 2500 is at 2000 + 5000 = 7000.
                float rnd = defaultDis + (i * Random.Range(_CharaDisMin, _CharaDisMax));
                npcs[npcs.Count - 1].transform.localPosition = new Vector3(rnd, 0, 0);
                npcs[npcs.Count - 1].transform.GetChild(0).localScale = new Vector3(1, 1, 1);
                npcs[npcs.Count - 1].transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
                npcs[npcs.Count - 1].transform.GetChild(0).localRotation = Quaternion.identity;
                npcs[npcs.Count - 1].transform.GetChild(1).localScale = new Vector3(1, 1, 1);
                npcs[npcs.Count - 1].transform.GetChild(1).localPosition = new Vector3(0, 0, 0);
                npcs[npcs.Count - 1].transform.name = string.Format("NPC{0}", npcs[npcs.Count - 1].transform.GetChild(0).GetComponent<Character>().charaType);

                npcs[npcs.Count - 1].gameObject.SetActive(false);
            }

            currentNPCIndex = maxNPCNum - 1;
        }
    }

    /// <summary>
    /// Runs on OnEnable and InGameActive. It resets each Character and redraws start positions with
    /// the same formula as CreateNPC, but keeps the chosen charaTypes. It renames the objects by
    /// slot number and hides them all.
    /// </summary>
    void ResetNPC()
    {
        for (int i = 0; i < maxNPCNum; i++)
        {
            npcs[i].transform.GetChild(0).GetComponent<Character>().GameReset();
            npcs[i].transform.localScale = new Vector3(1, 1, 1);
            float rnd = defaultDis + (i * Random.Range(_CharaDisMin, _CharaDisMax));
            npcs[i].transform.localPosition = new Vector3(rnd, 0, 0);
            npcs[i].transform.GetChild(0).localScale = new Vector3(1, 1, 1);
            npcs[i].transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
            npcs[i].transform.GetChild(0).localRotation = Quaternion.identity;
            npcs[i].transform.GetChild(1).localScale = new Vector3(1, 1, 1);
            npcs[i].transform.GetChild(1).localPosition = new Vector3(0, 0, 0);
            npcs[i].transform.name = string.Format("NPC{0}", i + 1);

            npcs[i].gameObject.SetActive(false);
        }
        currentNPCIndex = maxNPCNum - 1;
    }

    /// <summary>
    /// Takes the slot after the farthest one and moves it 2000 to 3000 units beyond the farthest
    /// NPC's x. Example with 3 NPCs after a reset: the cursor is 2, so last is 2, the cursor
    /// becomes 3, and next is 0. NPC 0 then goes past NPC 2, and GetCurrentNPC returns NPC 1.
    /// </summary>
    public void NextNpcLoad()
    {
        int lastIndex = currentNPCIndex % currentNPCNum;
        currentNPCIndex++;
        int nextIndex = (currentNPCIndex) % currentNPCNum;

        npcs[nextIndex].transform.localScale = new Vector3(1, 1, 1);
        float rnd = UnityEngine.Random.Range(_CharaDisMin, _CharaDisMax);
        npcs[nextIndex].transform.localPosition = new Vector3(npcs[lastIndex].transform.localPosition.x + rnd, 0, 0);
        npcs[nextIndex].transform.localRotation = Quaternion.identity;
        npcs[nextIndex].transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
        npcs[nextIndex].transform.GetChild(0).localRotation = Quaternion.identity;
        npcs[nextIndex].transform.GetChild(1).localPosition = new Vector3(0, 0, 0);
        npcs[nextIndex].transform.GetChild(1).localRotation = Quaternion.identity;

        npcs[nextIndex].transform.GetChild(0).gameObject.SetActive(true);
        npcs[nextIndex].transform.GetChild(1).gameObject.SetActive(true);
        npcs[nextIndex].SetActive(true);
    }

    public void GameEnd()
    {
        for (int i = 0; i < maxNPCNum; i++)
        {
            npcs[i].SetActive(false);
        }
    }

    int _npcKillCount = 0;
    int _dummycount = 4;
    int _dummyKillCount = 0;

    /// <summary>
    /// Returns the slot one past the cursor, which is the nearest NPC that has not been recycled
    /// yet.
    /// </summary>
    public GameObject GetCurrentNPC()
    {
        return npcs[(currentNPCIndex + 1) % currentNPCNum];
    }
}
