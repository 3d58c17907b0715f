/*
 * Holds a scene event's numeric id and whether that event is at its start or its end. A new
 * instance starts at NONE with id 0, and both values can be changed freely through their
 * properties.
 */
using UnityEngine;

public class MapSceneEventData
{
    public MapSceneEventData()
    {
        m_eSceneState           = eSCENE_STATE.NONE;
        m_unEventID             = 0;
    }

    ~MapSceneEventData()
    {
    }

    private eSCENE_STATE        m_eSceneState               = default(eSCENE_STATE);
    public eSCENE_STATE eSceneState
    {
        set { m_eSceneState     = value; }
        get { return m_eSceneState; }
    }

    private uint                m_unEventID                 = default(uint);
    public uint unEventID
    {
        set { m_unEventID       = value; }
        get { return m_unEventID; }
    }

    public enum eSCENE_STATE
    {
        NONE        = 0,
        START       = 1,
        END         = 2,
        MAX         = 3,
    }
}
