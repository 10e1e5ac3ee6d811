/*
 * Plays a four-page intro: each background click advances step, ShowStep sets the page label and
 * the blind's starting height, and Update shrinks the blind each frame down to that step's height
 * in blindSet. On the last page, once the blind is fully down, the stage grid scrolls left and
 * each animator plays its appear clip when it passes appearPos. A fifth click hides the intro and
 * hands over to ObjectManager and the tutorial panel. StartIntro must run first, since it sizes
 * anion and resets step.
 */
using UnityEngine;

public class IntroManager : MonoBehaviour
{
	public Animator[] animator;
	public bool[] anion;
	public float appearPos;
	public UILabel[] uiDesc;
	public UILabel uiPage;
	public UISprite uiBlind;
	public int[] blindSet;
	public float blindSpeed;
	public GameObject uiChesse;
	public GameObject uiGridStages;
	public int step;
	public bool scroll;
	public bool scrollEnd;
	public float scrollSpeed;
	public float endPos = -4000;
	public string[] texts;
	//==================================================
	public void StartIntro()
	{
		gameObject.SetActive(true);
		// One flag per animator, so each one is told to play only once.
		anion = new bool[animator.Length];
		uiDesc[0].text = MonoSingleton<TableManager>.Instance.GetCaption("cp_tuto_intro01");
		uiDesc[1].text = MonoSingleton<TableManager>.Instance.GetCaption("cp_tuto_intro02");
		uiDesc[2].text = MonoSingleton<TableManager>.Instance.GetCaption("cp_tuto_intro03");
		uiDesc[3].text = MonoSingleton<TableManager>.Instance.GetCaption("cp_tuto_intro04");
		step = 0;
		scroll = false;
		scrollEnd = false;
		ShowStep(step);
		NJUtil.SendGameEvent(GameEventType.PlaySound, null, "bgm_lobby");
	}
	public void SetAnimator(string text)
	{
		anion[0] = true;
		animator[0].CrossFadeInFixedTime(text, 0, 0);
	}
	public void SetAnimatorPos(string text, float pos)
	{
		for (int i = 0; i < animator.Length; i++)
		{
			if (!anion[i])
			{
				// Compares world x, not local x, against pos.
				if (animator[i].transform.position.x < pos)
				{
					anion[i] = true;
					animator[i].CrossFadeInFixedTime(text, 0, 0);
				}
			}
		}
	}
	public void ShowStep(int st)
	{
		switch (st)
		{
			case 0:
				// Steps 0 and 1 share blindSet[0], and Update clamps to blindSet[step], so
				// blindSet needs at least four entries.
				uiBlind.SetDimensions(590, blindSet[0]);
				uiPage.text = "1/4";
				uiChesse.SetActive(false);
				SetAnimator("tutorial_intro_pill_default");
				break;
			case 1:
				uiBlind.SetDimensions(590, blindSet[0]);
				uiPage.text = "2/4";
				SetAnimator("tutorial_intro_pill_appear");
				break;
			case 2:
				uiBlind.SetDimensions(590, blindSet[1]);
				uiPage.text = "3/4";
				uiChesse.SetActive(true);
				break;
			case 3:
				uiBlind.SetDimensions(590, blindSet[2]);
				uiPage.text = "4/4";
				break;
			case 4:
				ExitIntro();
				break;
		}
	}
	public void ExitIntro()
	{
		gameObject.SetActive(false);
		ObjectManager.inst.hasIntro.value = true;
		ObjectManager.inst.gameObject.SetActive(true);
		Panel_UI.inst.Tutorial_Intro.SetActive(true);
		Panel_UI.inst.txtTutorial_Intro.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_tuto_intro05");
		// Hides the intro panel after a 3.0 delay run on Panel_UI's object.
		Neon.MDelay.Begin(Panel_UI.inst.gameObject, 3.0f, () =>
		{
			Panel_UI.inst.Tutorial_Intro.SetActive(false);
		});
	}
	public void OnClickBackground()
	{
		step++;
		ShowStep(step);
		NJUtil.SendGameEvent(GameEventType.PlaySound, null, "fail_001");
	}
	//==================================================
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		float height = uiBlind.height;
		// Height falls by blindSpeed per second; at 400 with a 0.02 frame it drops by 8.
		height -= Time.deltaTime * blindSpeed;
		if (height < blindSet[step])
		{
			height = blindSet[step];
			// Scrolling starts only once the blind reaches its final height on step 3.
			if (step == 3)
				scroll = true;
		}
		uiBlind.SetDimensions(590, (int)height);

		if (scroll && !scrollEnd)
		{
			Vector3 pos = uiGridStages.transform.localPosition;
			pos.x -= Time.deltaTime * scrollSpeed;
			uiGridStages.transform.localPosition = pos;
			SetAnimatorPos("tutorial_intro_pill_appear", appearPos);
			// Stops once the grid passes endPos, which is -4000 by default.
			if (pos.x < endPos)
			{
				scrollEnd = true;
			}
		}
	}
}
