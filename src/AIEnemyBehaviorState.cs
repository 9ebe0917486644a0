/*
 * Named behavior modes for enemy AI, with undefined listed first.
 */
using UnityEngine;

public enum AIEnemyBehaviorState {
    undefined, run_towards_player, stand_still, crouch_still, bounce_from_player_impact, dying_lol, run_left_really_fast, frozen
}
