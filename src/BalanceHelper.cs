/*
 * Debug readout that copies a progression value into a fill bar and text labels, along with the
 * interactive manager's current balance, its spawned pattern count and the session distance.
 */
using UnityEngine;
using UnityEngine.UI;

public class BalanceHelper : MonoBehaviour, IProgressionObject
{
    public InteractiveManager interactiveManager;
    public Text label, progresslabel, spawnedPatteernslabel;
    public Image bar;
    public Text distance;

    /// <summary>
    /// The bar's fillAmount is limited to 0–1, while the progress label shows the raw value passed
    /// in.
    /// </summary>
    public void ApplyProgression(float currentProgression)
    {
        bar.fillAmount = currentProgression;
        spawnedPatteernslabel.text = interactiveManager.currentBalance.spawnedPatterns.ToString();
        progresslabel.text = currentProgression.ToString();
        label.text = interactiveManager.currentBalance.ToString();
        distance.text = Fasade.Instance.sesionStats.Distance.ToString();
    }
}
