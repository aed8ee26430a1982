/*
 * Holds the scene's sound sources: one AudioSource per named field, plus the ColSound array of
 * collision sounds.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioSource AirStrikeShort;
    public AudioSource BallFall;
    public AudioSource ButtonTap;
    public AudioSource CompSound;
    public AudioSource CompSound1;
    public AudioSource Success;
    public AudioSource Spring;
    public AudioSource[] ColSound;
}
