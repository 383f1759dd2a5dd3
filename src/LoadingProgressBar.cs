/*
 * Drives an NGUI progress bar from one float value and, when the label object starts out active,
 * mirrors that value as a rounded percentage, with the prefix in front when one is set.
 */
using UnityEngine;

public class LoadingProgressBar : MonoBehaviour
{

    public UIProgressBar ProgressBar;

    public UILabel ProgressLabel;

    public float StartProgressPosition;

    public string Prefix;

    private float _currentProgress;
    private bool showProgressLabel;
    private bool formatWithPrefix;

    void Start()
    {
        // Label visibility is sampled once in Start, so activating the label later does not make
        // the setter update its text.
        showProgressLabel = ProgressLabel.gameObject.activeSelf;
        formatWithPrefix = !string.IsNullOrEmpty(Prefix);
        SceneLoadProgress = StartProgressPosition;
    }

    public float SceneLoadProgress
    {
        set
        {
            _currentProgress = value;
            ProgressBar.value = _currentProgress;
            if (showProgressLabel)
            {
                ProgressLabel.text = FormatPercent(_currentProgress);
            }
        }
        get
        {
            return _currentProgress;
        }
    }

    private string FormatPercent(float percent)
    {
        // Only the text is clamped: a value of 1.03 shows 100%, while the bar itself still
        // receives 1.03.
        if (percent >= 1)
        {
            percent = 1;
        }
        if (formatWithPrefix)
        {
            return string.Format("{0} {1}%", Prefix, Mathf.RoundToInt(percent * 100));
        }
        return string.Format("{0}%", Mathf.RoundToInt(percent * 100));

    }
}
