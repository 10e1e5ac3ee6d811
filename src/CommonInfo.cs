/*
 * Static helpers and tuning values shared across the game: gold per judgement, creation quotas,
 * spawn positions, ad and popup timings, and utility methods. LoadPNG reads a saved screenshot
 * into a texture, ResizeTexture box-filters a texture to a new scale, GetPointOnBezierCurve
 * evaluates a cubic curve and FindChildRecursive searches a transform hierarchy. The values are
 * mutable statics, not constants, so a change made anywhere holds for every reader.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class CommonInfo
{
    public CommonInfo() { }

    // string 문자열 합성.
    public static StringBuilder SB1 = new StringBuilder();

    // string 문자열 합성.
    public static StringBuilder SB2 = new StringBuilder();

    // 쿠폰 발행에서 받아야 하는 값. 
    // 3번 연동하여 ASYN 처리 되는 것이기 때문에.
    // 마지막 번호 참조하는것으로 연동 성공 판별되기 때문에.
    // 해당 클래스에서 액션 값 리스트를 저장.
    public static List<System.Action> Callback_List = new List<System.Action>();


    // 이미지가 디바이스별 잘못 나와서 추가한 기준 화면 높이.
    public static int BASE_SCREEN_HEIGHT = 1280;

    // 발판 생성 쿼터 갯수.
    public static int FOOTHOLD_CREATE_COUNT = 30;
    // 코인 생성 쿼터 갯수.
    public static int HOMINGCOIN_CREATE_COUNT = 20;

    // 발판 아이템 왼쪽 생성모드 시작 위치
    public static float LEFT_POSITION = -240f;
    // 발판 아이템 오른쪽 생성모드 시작 위치
    public static float RIGHT_POSITION = 240f;


    // 알림 창 속도 옵션(택배 차)
    public static float SlowValue = 0.7f;
    public static float NormalValue = 1f;
    public static float FastValue = 1.2f;


    public static float MinusPoint = 2f;

    // 호텔 라벨. 0~3번식 총 4개다
    public static int DummyNum = 4;

    public static int MAX_COLON_NUM = 9;
    public static int MIN_COLON_NUM = 4;

    // 인세인. 30골드 준다.
    public static int INSANE_Gold = 30;
    // 퍼펙트. 20골드 준다.
    public static int PERFECT_Gold = 20;
    // 그레잍. 15골드 준다.
    public static int GREAT_Gold = 15;
    // 굿. 10골드 준다.
    public static int GOOD_Gold = 10;
    // 배드. 0골드 준다
    public static int BAD_Gold = 0;

    public static double INCOME2TIME = 240;
    public static double INCOME5TIME = 2;

    public static int COMPANY_AD = 5;

    // 게임 후 다시하기, 광고, 팝업창 사이 시간은 5초
    public static int POPUP_RATE_TIME = 5;
    
    // admob 배너광고 인게임 끝난 후 보여주는 시간은 3초 n초
    public static int ADMOB_BANNER_INGAME_END = 3;
    // admob 전면광고 인게임 시작시 보여주는 시간은 7초 n초
    public static int ADMOB_INTERSTITAIL_INGAME_START = 7;
    // admob 전면광고 인게임 끝날 후 보여주는 시간은 2초 n초
    public static int ADMOB_INTERSTITAIL_INGAME_END = 2;

    public static int INAPP_MEMBERSHIP_COUNT = 7;

    // 5프로 팝업창 보여주는 시간. 10초 n초
    public static int INCOME5_POPUPTIME = 10;



    #region 이미지 불러오기.
    // 파일로 불러오기.
    public static Texture2D LoadPNG()
    {
        // The file name is fixed, so every call reads the same screenshot file; no texture
        // while none was taken.
        string _ImageName = "ScreenShot.png";

        string _Path = _ImageName;

        // 순수하게 Path 만 가져가면.. 올바르게 이미지 파일을 찾을 수 없다 해서 경로 가지고 옴.
        _Path = System.IO.Path.Combine(Application.persistentDataPath
                                              , _ImageName);
        if (!System.IO.File.Exists(_Path)) return null;


        // 위에 경로에서 파일 읽어옴.
        byte[] _Bytes = System.IO.File.ReadAllBytes(_Path);

        // 텍스쳐2D 으로 만들어 준다
        Texture2D _SendScreenShot = new Texture2D(1, 1, TextureFormat.ARGB32, false);

        _SendScreenShot.filterMode = FilterMode.Bilinear;

        // LoadImage replaces the 1x1 placeholder size with the decoded image's own width and
        // height.
        _SendScreenShot.LoadImage(_Bytes);

        return _SendScreenShot;
    }
    #endregion

    #region 텍스쳐 타입 텍스쳐 크기 수정하기.
    /// <summary>
    /// Averages every source pixel under each destination pixel, a box filter, so downscaling
    /// blends rather than drops pixels; the source must be readable for GetPixels, and alpha is
    /// averaged along with the colour channels.
    /// </summary>
    public static Texture2D ResizeTexture(Texture2D pSource, float pScale)
    {
        //*** Variables
        Color[] texColors = pSource.GetPixels(0);
        Vector2 sourceSize = new Vector2(pSource.width, pSource.height);
        float newWidth = Mathf.RoundToInt(pSource.width * pScale);
        float newHeight = Mathf.RoundToInt(pSource.height * pScale);

        Texture2D result = new Texture2D((int)newWidth
                                              , (int)newHeight
                                              , TextureFormat.RGBA32
                                              , false);

        int totalPixel = (int)newWidth * (int)newHeight;
        Color[] newColors = new Color[totalPixel];

        // Factor is how many source pixels one destination pixel spans on each axis, e.g. 2 when
        // halving.
        Vector2 _Factor = new Vector2(sourceSize.x / newWidth
                                               , sourceSize.y / newHeight);

        Vector2 _Calc = new Vector2();
        for (int i = 0; i < totalPixel; ++i)
        {
            // Destination pixels are walked row by row: with width 50, i = 105 is column 5 of row
            // 2.
            float _X = i % newWidth;
            float _Y = Mathf.Floor(i / newWidth);

            // Maps the pixel back to source space; halving a 100-pixel row puts column 10 at
            // source x 20.
            _Calc.x = (_X / newWidth) * sourceSize.x;
            _Calc.y = (_Y / newHeight) * sourceSize.y;

            // The window spans half a factor each side, clamped to the source: x 20 with factor 2
            // covers columns 19 and 20.
            int xFrom = (int)Mathf.Max(Mathf.Floor(_Calc.x - _Factor.x * 0.5f), 0);
            int xTo = (int)Mathf.Min(Mathf.Ceil(_Calc.x + _Factor.x * 0.5f), sourceSize.x);
            int yFrom = (int)Mathf.Max(Mathf.Floor(_Calc.y - _Factor.y * 0.5f), 0);
            int yTo = (int)Mathf.Min(Mathf.Ceil(_Calc.y + _Factor.y * 0.5f), sourceSize.y);

            Vector4 _Sum = new Vector4();
            Color _T = new Color();
            float _Cnt = 0;
            for (int y = yFrom; y < yTo; ++y)
            {
                for (int x = xFrom; x < xTo; ++x)
                {
                    // Source colours are flat and row-major, so row y starts at y times the source
                    // width.
                    _T += texColors[(int)(y * sourceSize.x + x)];
                    ++_Cnt;
                }
            }

            newColors[i] = _T / _Cnt;
        }

        result.SetPixels(newColors);
        result.Apply();

        return result;
    }
    #endregion


    #region BezierCurve 공식.
    // p0 시작 좌표. p3 끝 좌표. 큰 의미 없다.
    // p1 과 p2 는 곡률 지점.
    public static Vector3 GetPointOnBezierCurve(Vector3 p0
                                                 , Vector3 p1
                                                 , Vector3 p2
                                                 , Vector3 p3
                                                 , float t)
    {
        float _OneMinusT = (1f - t);
        float _TSquare = t * t;
        float _OneMinusTSquare = _OneMinusT * _OneMinusT;
        float _OneMinusTCube = _OneMinusTSquare * _OneMinusT;
        float _TCube = _TSquare * t;

        // Cubic Bernstein form: t = 0 gives p0, t = 1 gives p3 and t = 0.5 gives (p0 + 3p1 + 3p2 +
        // p3) / 8; t is not clamped, so values outside 0 to 1 extrapolate past the ends.
        return _OneMinusTCube * p0 + 3f * _OneMinusTSquare * t * p1 + 3f * _OneMinusT * _TSquare * p2 + _TCube * p3;
    }
    #endregion

    #region 재귀적 search 함수
    /// <summary>
    /// Depth-first search below root: each level first checks its direct children by name through
    /// Transform.Find, then descends into each child in order, returning the first match or null.
    /// root itself is never compared and must not be null.
    /// </summary>
    public static Transform FindChildRecursive(Transform root, string name)
    {
        Transform _Target = root.Find(name);

        if (_Target == null)
        {
            foreach (Transform _Child in root)
            {
                _Target = FindChildRecursive(_Child, name);

                if (_Target != null)
                    return _Target;
            }
        }

        return _Target;
    }
    #endregion

}
