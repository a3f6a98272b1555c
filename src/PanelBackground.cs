/*
 * Reference-counted backdrop shared by a PanelGroup's panels. Each Show adds one and plays BringIn
 * only on the first; each Hide removes one and plays Dismiss once the count reaches zero. The
 * canvas starts hidden because m_active is false when Awake runs.
 */
using UnityEngine;

[RequireComponent(typeof(TransitionManager))]
public class PanelBackground : MonoBehaviour
{
    TransitionManager m_transMan;
    private int m_showCount;
    private bool m_active;
    private Canvas m_canvas;

	// Use this for initialization
	void Awake ()
    {
        m_transMan = GetComponent<TransitionManager>();
        m_canvas = GetComponent<Canvas>();
        m_canvas.enabled = m_active;
	}
	
	public void Show()
    {
        m_showCount++;
        if(!m_active)
        {
            m_transMan.PlayTransition(TransitionPlacement.BringIn, () => { });
            m_canvas.enabled = true;
            m_active = true;
        }
    }

    public void Hide()
    {
        m_showCount--;
        if(m_active && m_showCount <= 0)
        {
            // The canvas is disabled when the dismiss animation ends, so it can be seen.
            m_transMan.PlayTransition(TransitionPlacement.Dismiss, () => { m_canvas.enabled = false; });
            m_active = false;
        }
    }
}
