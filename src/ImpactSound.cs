/*
 * Plain data: a clip plus an impact threshold and range.
 */
using UnityEngine;

public class ImpactSound
{
    public AudioClip Sound;
    public float ImpactThreshold;
    public float ImpactRange;
}
