/*
 * Animation event handler that copies its string argument into the countdown text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountDownAnimation : MonoBehaviour
{
    public GameMenuManager manager;

    public void AE_CountDown(string _value)
    {
        manager.countDownText.text = _value;
    }
}
