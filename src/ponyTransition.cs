using UnityEngine;

/// <summary>
/// Carries the state of the pony visiting the pony room.
/// </summary>
public class ponyTransition : MonoBehaviour
{
    public ponyController.ponyState currentPonyState = new ponyController.ponyState();

    public void SaveTransitionData()
    {
        currentPonyState.save(currentPonyState.idValue);
    }
}
