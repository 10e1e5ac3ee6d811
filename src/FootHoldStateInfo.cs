/*
 * Per-foothold flags: an index identifying the item, whether second and third items are enabled
 * and created, and whether a character has landed or the foothold moves.
 */
using UnityEngine;

// 발판의 첫번째 아이템이 Insane 처리 되었을 때 해야할 일 들을 저장한다.
public class FootHoldStateInfo
{
    // FootholdItem 에선 식별용으로 사용.
    public int itemUniqueIndex = 0;
    // 두번째 아이템까지 작동하게 만드는 변수
    // 생성이 될 때 isSecondItem_Active 설정에 따라 움직임. isSecondItem_Active 는 게임 시작시에만 초기값 셋팅을 하기 때문.
    public bool isSecondItem = false;
    // 두번째 아이템 생성 유무.
    public bool isSecondItem_Active = false;
    // 세번째 아이템 작동하게 만드는 변수
    public bool isThirdItem = false;
    // 세번째 아이템 생성 유무.
    public bool isThirdItem_Active = false;
    // 연속 착지에 의한 정보 초기화 처리를 방지
    public bool isGroundedCharacter = false;
    // 해당 발판 아이템 이동 유무.
    public bool isMoving = false;



    public FootHoldStateInfo ()
    {

    }

    /// <summary>
    /// Init clears only the landing and moving flags; the index and item flags survive it.
    /// </summary>
    public void Init ()
    {
        isGroundedCharacter = false;
        isMoving = false;

    }
	
}
