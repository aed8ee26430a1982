using UnityEngine;

public class GameManager : MonoBehaviour
{
    public GameObject LovePlayingCanvas;
}
