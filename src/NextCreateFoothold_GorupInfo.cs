/*
 * Remembers the last foothold group so GetInnerFootHoldNumber returns 1 when a group starts or
 * changes, and nexInnerFootgoldNumber while the same group repeats.
 */
using UnityEngine;

public class NextCreateFoothold_GorupInfo
{
    public int beforeGroupIndex = 0;
    // 뭐가 되었든. 그룹이 나온 다음 생성 되야 하는 발판 갯수는 최소 1개이다.
    // (여러개 일수도 있지만. 1개라는것도 중요하다.)
    public int nexInnerFootgoldNumber = 1;

    public NextCreateFoothold_GorupInfo()
    {

    }

    public void Init()
    {
        beforeGroupIndex = 0;

    }

    // 현재 그룹 번호에 따른 갯수 리턴.
    // 마지막 발판 생성시
    // 무조건 1개의 발판은 그룹에 상관없이 생성되야(같은 그룹임에도 일부선 갭이 필요한)이 기 때문.
    //  첫생성 할 때는 0일 때는 무조건 1개.
    public int GetInnerFootHoldNumber (int currentGroupIndex)
    {
        // Example with nexInnerFootgoldNumber 2: groups 3, 3, 5 return 1, 2, 1; group 0 always
        // returns 1 because it looks like a fresh start.
        int _Return_Value = 1;

        // 생성할 그룹번호가 바뀌었을 경우 1개를 리턴한다.
        if( ( beforeGroupIndex == 0) // 첫생성 할 때는 0이기 때문.
            || (beforeGroupIndex != currentGroupIndex)
            )
        {
            
            beforeGroupIndex = currentGroupIndex;
        }
        else
        {
            _Return_Value = nexInnerFootgoldNumber;
        }


        return _Return_Value;
    }
}
