/*
 * Exposes the serialized m_player object read-only as Player, reachable through
 * GameManager.Instance.
 */
using UnityEngine;

namespace ObveTo {
    public class GameManager : MonoInstance<GameManager> {
        [SerializeField] private GameObject m_player;

        public GameObject Player { get { return m_player; } }
    }
}
