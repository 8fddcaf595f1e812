using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TelraTia.AgeGates
{
	/// <summary>
	/// The age gate, root of the AGE_GATE scene: a question that only an adult can answer, asked before the player
	/// leaves for the store or the web. It asks for the product of two numbers, with the right answer on one of its
	/// answer buttons, and asks anew after a wrong answer. It closes with SUCCESS at the right answer, or with FAILED
	/// once the wrong answers reach its maximum of attempts; then the builder that opened it raises its event.
	/// </summary>
	public class AgeGate : View
	{
		/// <summary>
		/// How the player left the gate; the gate hands it on under RESULT when it closes.
		/// </summary>
		public enum eResult
		{
			SUCCESS,
			FAILED
		}

		#region Fields
		private const string RESULT_PARAMETER = "RESULT";
		private const string QUESTION_FORMAT = "{0} x {1} = ?";
		private const int MIN_FACTOR = 6;
		private const int MAX_FACTOR = 9;

		[SerializeField]
		private TextMesh m_QuestionText;

		/// <summary>
		/// The answer buttons, each showing its answer in a text mesh of its own.
		/// </summary>
		[SerializeField]
		private List<UIButton> m_AnswerButtons = new List<UIButton>();

		private int m_MaxAttempts;
		private int m_Attempts;
		private UIButton m_RightAnswerButton;
		private AgeGateBuilder m_Builder;
		private eResult m_Result = eResult.FAILED;
		#endregion

		#region View Implementation
		public override void OnViewLoaded(Dictionary<string, object> parameters)
		{
			base.OnViewLoaded(parameters);
			m_MaxAttempts = (int)parameters[AgeGateBuilder.MAX_ATTEMPTS_PARAMETER];
			m_Builder = (AgeGateBuilder)parameters[AgeGateBuilder.BUILDER_PARAMETER];
			AskQuestion();
		}

		/// <summary>
		/// Once the gate is closed and the view beneath has the focus, the builder raises the result's event.
		/// </summary>
		protected override void StartClosingSequence()
		{
			base.StartClosingSequence();
			m_Builder.OnAgeGateClosed(m_Result);
		}
		#endregion

		#region IObserver
		public override void OnNotify(ISubject subject, object args)
		{
			foreach (UIButton button in m_AnswerButtons)
			{
				if (button.IsFired(subject, args))
				{
					Answer(button == m_RightAnswerButton);
				}
			}
		}
		#endregion

		#region Private Methods
		private void AskQuestion()
		{
			int firstFactor = Random.Range(MIN_FACTOR, MAX_FACTOR + 1);
			int secondFactor = Random.Range(MIN_FACTOR, MAX_FACTOR + 1);
			int rightIndex = Random.Range(0, m_AnswerButtons.Count);
			m_QuestionText.text = string.Format(QUESTION_FORMAT, firstFactor, secondFactor);
			m_RightAnswerButton = m_AnswerButtons[rightIndex];
			for (int i = 0; i < m_AnswerButtons.Count; i++)
			{
				// The wrong answers are the products with the neighbouring numbers, so no two buttons show the same.
				m_AnswerButtons[i].GetComponentInChildren<TextMesh>().text = (firstFactor * (secondFactor + i - rightIndex)).ToString();
			}
		}

		private void Answer(bool isRight)
		{
			m_Attempts++;
			if (isRight)
			{
				CloseGate(eResult.SUCCESS);
			}
			else if (m_Attempts >= m_MaxAttempts)
			{
				CloseGate(eResult.FAILED);
			}
			else
			{
				AskQuestion();
			}
		}

		private void CloseGate(eResult result)
		{
			m_Result = result;
			FlowManager.Instance.TriggerAction(FlowManager.CLOSE_ACTION, new Dictionary<string, object> { { RESULT_PARAMETER, result } }, null, LoadSceneMode.Additive);
		}
		#endregion
	}
}
