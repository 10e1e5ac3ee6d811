/*
 * The lobby's drone: Drone_Exit sends it away (hidden) once its offer is taken; the next pill
 * purchase brings it back (UI_Lobby.FoodBuy).
 */
public class Dron : MonoSingleton<Dron>
{
    public void Drone_Exit()
    {
        gameObject.SetActive(false);
    }
}
