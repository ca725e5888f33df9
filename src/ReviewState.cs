/*
 * Two-value enum for an off or on review setting; Off is zero.
 */
using UnityEngine;

public enum ReviewState { Off, On };
