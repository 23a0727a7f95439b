using UnityEngine;

public partial class MapManager
{
    public partial class MapManagerIdleState
    {
        // The idle state runs the map start-up steps in this order (see Enter).
        public enum MapProgress
        {
            NONE,
            GENERATE_EPIC_CHALLENGES,
            GENERATE_HARD_CHALLENGES,
            GENERATE_NORMAL_CHALLENGES,
            GENERATE_SINGLE_PLAYER_EVENTS,
            CONSUME_LAST_CHALLENGE,
            UNLOCK_NEW_PATH,
            BOSS_PRESENTATION,
            MAP_INI_FINISHED
        }
    }
}
