/*
 * Standing or crouching posture; MAX follows them and equals 2.
 */
using UnityEngine;

public enum Stance {standing, crouching, MAX}
