/*
 * Defines the BGAudioType enum with two values, BGA and BGB.
 */
using UnityEngine;
enum BGAudioType { BGA, BGB }
