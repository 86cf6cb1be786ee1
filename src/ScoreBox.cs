using UnityEngine;

/// <summary>
/// An experience box. GameManager.setMaster sets its worth, and whoever touches it gains Score.
/// </summary>
public class ScoreBox : MonoBehaviour {
  public int Score;

  public void setScore(int s) {
    Score = s;
  }
}
