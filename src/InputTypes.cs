/*
 * Four directions, four buttons, NO_INPUT for none; MAX equals nine.
 */
using UnityEngine;

public enum InputTypes {
    up, right, down, left, x, y, b, a, NO_INPUT, MAX
}
