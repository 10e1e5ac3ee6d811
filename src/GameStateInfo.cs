/*
 * Serializable record of the previous and current GameState, with no logic of its own.
 */
using UnityEngine;

[System.Serializable]
public class GameStateInfo 
{
    public GameState beforeState;
    public GameState currentState;

	public GameStateInfo ()
    {
		
	}	
}
