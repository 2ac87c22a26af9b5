using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class BindToGameState : MonoBehaviour
{
    public BaseGameRoot View;
    public List<GameState> ActiveWhen;

    private void Awake()
    {
        // The object is shown only while the current game state is in ActiveWhen; each state
        // change reapplies this.
        View.State.Subscribe(value =>
        {
            gameObject.SetActive(ActiveWhen.Contains(value));
        });
    }
}
