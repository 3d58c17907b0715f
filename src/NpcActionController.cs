using System.Collections.Generic;

/// <summary>
/// Runs an AI's actions one at a time, in the order they were queued. The first action of the
/// queue is the current one; an action of a higher grade, or one that replaces a cancellable
/// action, can take its place. Finished actions go back to the AI's pool and are reported to the
/// AI's event callback.
/// </summary>
public class NpcActionController
{
	AI m_AI;
	List<NpcAction> m_Actions;

	public NpcActionController(AI p_AI)
	{
		m_AI = p_AI;
	}

	public void Init()
	{
		m_Actions = new List<NpcAction>();
	}

	NpcAction CurAction
	{
		get { return (m_Actions != null && m_Actions.Count > 0) ? m_Actions[0] : null; }
	}

	/// <summary>
	/// Queues the action behind the ones already waiting.
	/// </summary>
	public void AddAction(NpcAction p_Action)
	{
		if (p_Action == null)
		{
			return;
		}
		m_Actions.Add(p_Action);
	}

	/// <summary>
	/// Makes the action the current one when nothing runs, when the running action may be
	/// cancelled, or when the new one is of a higher grade; the queue behind is dropped. Otherwise
	/// nothing changes and false tells the caller to keep (or return) its action.
	/// </summary>
	public bool ChangeActionOrSkip(NpcAction p_Action)
	{
		if (p_Action == null)
		{
			return false;
		}

		NpcAction curAction = CurAction;
		if (curAction != null && curAction.state != NpcAction.eNpcActionState.eEND &&
			curAction.cancelAble == false && p_Action.grade <= curAction.grade)
		{
			return false;
		}

		RemoveAllAction();
		m_Actions.Add(p_Action);
		return true;
	}

	/// <summary>
	/// Drops everything, whatever its grade, and runs the action next.
	/// </summary>
	public void SuperCancelAction(NpcAction p_Action)
	{
		RemoveAllAction();
		AddAction(p_Action);
	}

	/// <summary>
	/// Ends the current action when it is of the given kind.
	/// </summary>
	public void BreakCurAction(NpcAction.eNPpcActionType p_eType)
	{
		NpcAction curAction = CurAction;
		if (curAction != null && curAction.GetActionType() == p_eType)
		{
			curAction.End();
			FinishCurAction();
		}
	}

	/// <summary>
	/// The current action's state; with no action it is eEND, so a waiting AI moves on.
	/// </summary>
	public NpcAction.eNpcActionState GetCurActionState()
	{
		NpcAction curAction = CurAction;
		return curAction != null ? curAction.state : NpcAction.eNpcActionState.eEND;
	}

	public int GetActionCount()
	{
		return m_Actions != null ? m_Actions.Count : 0;
	}

	public int GetCountActionGrade(NpcAction.eNpcActionGrade p_eGrade)
	{
		int iCount = 0;
		for (int i = 0; m_Actions != null && i < m_Actions.Count; ++i)
		{
			if (m_Actions[i].grade == p_eGrade)
			{
				++iCount;
			}
		}
		return iCount;
	}

	public bool IsCurActionCancelAble()
	{
		NpcAction curAction = CurAction;
		return curAction == null || curAction.cancelAble;
	}

	/// <summary>
	/// Ends the running action and drops the queue.
	/// </summary>
	public void RemoveAllAction()
	{
		if (m_Actions == null)
		{
			return;
		}
		while (m_Actions.Count > 0)
		{
			m_Actions[0].End();
			FinishCurAction();
		}
	}

	/// <summary>
	/// One frame of the current action; when it ends, the next one starts on the next frame.
	/// </summary>
	public void UpdateActions()
	{
		NpcAction curAction = CurAction;
		if (curAction == null)
		{
			return;
		}
		if (curAction.Update() == false)
		{
			FinishCurAction();
		}
	}

	void FinishCurAction()
	{
		NpcAction curAction = CurAction;
		if (curAction == null)
		{
			return;
		}
		m_Actions.RemoveAt(0);

		if (m_AI != null)
		{
			m_AI.OnEvent(curAction);
			if (m_AI.m_Ai_ActionPool != null)
			{
				m_AI.m_Ai_ActionPool.ObjectDelete(curAction);
			}
		}
	}
}
