/*
 * Displays the earned and running-total ticket counts and drives a GAF movie clip to the sequence
 * chosen by how many tickets were earned. Setting ticketsEarned or finalTicketCount recomputes the
 * visible total and the sequence, then rewrites both labels. When the clip stops on another
 * sequence, it is switched to the ticket sequence; when the ticket sequence itself ends, or none
 * applies, m_animationDone is invoked and the Animator receives TicketAnimationComplete.
 * AnimateTicketCount then raises the visible total step by step to the final count.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using BribeRex.Utility.V1;

public class TicketMachineController : MonoBehaviour
{
    public UnityEngine.Events.UnityEvent m_animationDone;
    private Sequence m_ticketSequence;
    private Animator m_animator;
    private GAF.Core.GAFMovieClip m_movieClip;

    protected enum Sequence
    {
        Intro = 0,
        Tickets1,
        Tickets2,
        Tickets3,
        Tickets4,
        Tickets5,
        TicketsBatch,
        None
    };

    /// <summary>
    /// Defaults to 3 until the scene sets the property.
    /// </summary>
    private int m_ticketsEarned = 3;
    public int ticketsEarned
    {
        get { return m_ticketsEarned; }
        set
        {
            m_ticketsEarned = value;
            // The visible total starts at the final count minus the earned tickets, and never
            // below zero; for example, 13 and 3 show 10.
            m_visibleTicketCount = Mathf.Max(0, m_ticketCount - m_ticketsEarned);
            m_ticketSequence = GetSequenceForTicketCount(m_ticketsEarned);
            ApplyTicketCounts();
        }
    }

    private int m_visibleTicketCount;
    private int m_ticketCount;
    public int finalTicketCount
    {
        get { return m_ticketCount; }
        set
        {
            m_ticketCount = value;
            m_visibleTicketCount = Mathf.Max(0, m_ticketCount - m_ticketsEarned);
            m_ticketSequence = GetSequenceForTicketCount(m_ticketsEarned);
            ApplyTicketCounts();
        }
    }

    public bool favoriteToggled
    {
        set
        {
            SetFavoriteToggled(value);
        }
    }

    /// <summary>
    /// Indexed by Sequence value, so this array must stay in the enum's order; None maps to an
    /// empty name.
    /// </summary>
    private readonly string[] m_sequenceNames = {"DalneTia intro", "1 ticket", "2 tickets", "3 tickets", "4 tickets", "5 tickets", "batch tickets", string.Empty};

    // Use this for initialization
    void Start()
    {
        m_movieClip = GetComponentInChildren<GAF.Core.GAFMovieClip>();
        m_animator = GetComponent<Animator>();
        // From here on, MovieClipOnStopPlay runs every time the clip stops playing.
        m_movieClip.on_stop_play += MovieClipOnStopPlay;
    }

    void ApplyTicketCounts()
    {
        var ticketsEarnedTextObject = transform.FindChild("Panel/TicketsEarnedText");
        var ticketsTotalTextObject = transform.FindChild("Panel/TicketsTotalText");
        if (ticketsEarnedTextObject != null)
        {
            // "n0" formats the number with group separators and no decimals, such as 1,234, and
            // labels that are missing are skipped.
            ticketsEarnedTextObject.GetComponent<Text>().text = m_ticketsEarned.ToString("n0");
        }
        if (ticketsTotalTextObject != null)
        {
            ticketsTotalTextObject.GetComponent<Text>().text = m_visibleTicketCount.ToString("n0");
        }
    }

    public void StartMainAnimation()
    {
        m_movieClip.play();
    }

    public void PresentationComplete()
    {
        m_animator.enabled = false;
    }

    public void AnimateTicketCount()
    {
        if (m_visibleTicketCount < m_ticketCount)
        {
            StartCoroutine(AnimateTicketCountWorker(.2f));
        }
    }

    /// <summary>
    /// Each pass adds one ticket, waits, and then starts itself again while below the total; going
    /// from 10 to 13 takes three 0.2-second steps.
    /// </summary>
    protected IEnumerator AnimateTicketCountWorker(float delay)
    {
        m_visibleTicketCount++;
        ApplyTicketCounts();
        yield return new WaitForSeconds(delay);
        if (m_visibleTicketCount < m_ticketCount)
        {
            StartCoroutine(AnimateTicketCountWorker(delay));
        }
    }

    /// <summary>
    /// The choice is made from m_ticketsEarned: zero or less gives None, 1 to 5 give the matching
    /// sequence and 6 or more give the batch sequence.
    /// </summary>
    protected Sequence GetSequenceForTicketCount(int ticketCount)
    {
        if (m_ticketsEarned <= 0)
        {
            return Sequence.None;
        }
        else if (m_ticketsEarned == 1)
        {
            return Sequence.Tickets1;
        }
        else if (m_ticketsEarned == 2)
        {
            return Sequence.Tickets2;
        }
        else if (m_ticketsEarned == 3)
        {
            return Sequence.Tickets3;
        }
        else if (m_ticketsEarned == 4)
        {
            return Sequence.Tickets4;
        }
        else if (m_ticketsEarned == 5)
        {
            return Sequence.Tickets5;
        }
        else
        {
            return Sequence.TicketsBatch;
        }
    }

    void SetFavoriteToggled(bool toggled)
    {
        var favoriteButton = transform.FindChild("Panel/Favorite");
        var favoriteButtonController = favoriteButton.GetComponent<FavoriteButton>();
        favoriteButtonController.selected = toggled;
    }

    void MovieClipOnStopPlay(GAFInternal.Core.IGAFMovieClip obj)
    {
        bool finalSequence = false;
        var sequenceName = m_sequenceNames[(int)m_ticketSequence];

        // Stopping on the chosen ticket sequence, or having no ticket sequence, ends the
        // presentation; any other stop switches the clip to the ticket sequence.
        if (obj.getCurrentSequenceIndex() == obj.sequenceNameToIndex(sequenceName))
        {
            finalSequence = true;
        }
        else if (m_ticketSequence == Sequence.None)
        {
            finalSequence = true;
        }
        else
        {
            obj.setSequence(sequenceName, true);
        }

        if (finalSequence)
        {
            if (m_animationDone != null)
            {
                m_animationDone.Invoke();
            }
            m_animator.SetTrigger("TicketAnimationComplete");
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
