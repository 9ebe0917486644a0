/*
 * Game flow phases, from title screen through play to game over.
 */
using UnityEngine;

public enum GameState {
    title_screen, how_to_play, playing, waiting_for_game_over, between_floors, frame_after_between_floors, game_over
}
