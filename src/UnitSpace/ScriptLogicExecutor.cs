namespace UnitSpace
{
	/// <summary>
	/// A scripted unit walks the nodes of its sequence in turn, then fights as a warrior.
	/// </summary>
	public class ScriptLogicExecutor : Executor
	{
		private ScriptSequence _sequence;
		private int _task;

		public ScriptLogicExecutor(UnitMind mind, ScriptSequence sequence) : base(mind)
		{
			_sequence = sequence;
		}

		public override string GetName()
		{
			return "ScriptLogicExecutor";
		}

		public override void OnStart()
		{
			NextTask();
		}

		public override void OnChildFinished(ExecutorResult result)
		{
			NextTask();
		}

		void NextTask()
		{
			if (_task < _sequence.TaskCount)
			{
				new MovementExecutor(_mind, _sequence.nodes[_task++]).AddToMind();
			}
			else if (_task == _sequence.TaskCount)
			{
				_task++;
				new WarriorLogicExecutor(_mind).AddToMind();
			}
		}
	}
}
