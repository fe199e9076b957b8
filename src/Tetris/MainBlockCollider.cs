/*
 * Forwards trigger contacts with objects tagged Coin to the world manager's DragCoin.
 */
using UnityEngine;

namespace Tetris
{
    public class MainBlockCollider : MonoBehaviour
    {
        private void OnTriggerEnter(Collider sender)
        {
            if (sender.CompareTag("Coin"))
                WorldManager.Instance.DragCoin();
        }
    }
}
