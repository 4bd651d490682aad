using UnityEngine;

/// <summary>
/// Carries the state of the pony visiting the pony room, loaded from its pony's save by id.
/// </summary>
public class ponyTransition : MonoBehaviour
{
    public ponyController.ponyState currentPonyState = new ponyController.ponyState();

    void Awake()
    {
        currentPonyState.load(currentPonyState.idValue);
    }

    public void SaveTransitionData()
    {
        currentPonyState.save(currentPonyState.idValue);
    }
}
