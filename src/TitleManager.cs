/*
 * Title screen timer: two seconds after Start the logo is hidden, and two seconds later a
 * StartGame event is sent; destroying the object stops the sequence.
 */
using UnityEngine;
using System.Collections;

public class TitleManager : MonoBehaviour {
    public GameObject Title;
    public GameObject Logo;
    

    void Awake()  {

    }

	void Start () {
        StartCoroutine(TitleAction());
    }
    public void OnDestroy()
    {
        StopAllCoroutines();
    }

    IEnumerator TitleAction()
    {
        yield return new WaitForSeconds(2.0f);
        Logo.SetActive(false);
        yield return new WaitForSeconds(2.0f);
        NJUtil.SendGameEvent(GameEventType.StartGame , null);
    }
}
