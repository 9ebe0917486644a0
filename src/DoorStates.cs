/*
 * Door conditions; MAX follows the three real states and equals 3.
 */
using UnityEngine;

public enum DoorStates {
    closed_empty, closed_player_within, open, MAX
}
