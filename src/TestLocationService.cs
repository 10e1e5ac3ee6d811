/*
 * Debug panel opened from the option popup's debug button (baseObject).
 */
using UnityEngine;

public class TestLocationService : MonoSingleton<TestLocationService>
{
    public static TestLocationService inst { get { return Instance; } }

    public GameObject baseObject;
}
