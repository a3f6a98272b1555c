/*
 * Counts outstanding input locks and keeps the CanvasGroup non-interactable while any remain.
 * Example: two locks then one unlock leave the count at 1 and input blocked; a second unlock
 * reopens it, and extra unlocks clamp at 0.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class UIManager : MonoBehaviour
{
    public static UIManager Instance;
    private CanvasGroup m_canvasGroup;
    private int m_inputLockCount;

    public bool InputLocked()
    {
        return m_inputLockCount > 0;
    }

	// Use this for initialization
	void Awake ()
    {
        Instance = this;
        m_canvasGroup = GetComponent<CanvasGroup>();
	}

    /// <summary>
    /// Clears the static reference only if it still points here, so a newer instance is not wiped.
    /// </summary>
    void OnDestroy()
    {
        if(Instance == this)
        {
            Instance = null;
        }
    }

    public void LockInput()
    {
        m_inputLockCount++;
        Debugger.Print("Input Locked");
        if(m_inputLockCount > 0 && m_canvasGroup.interactable)
        {
            m_canvasGroup.interactable = false;
        }
    }

    public void UnlockInput()
    {
        m_inputLockCount--;
        if(m_inputLockCount <= 0)
        {
            m_inputLockCount = 0;
            m_canvasGroup.interactable = true;
        }
    }
}
