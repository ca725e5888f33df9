/*
 * Two-value enum for an audio off or on state; turnOff is zero.
 */
using UnityEngine;

public enum AudioState{ turnOff, turnOn };
