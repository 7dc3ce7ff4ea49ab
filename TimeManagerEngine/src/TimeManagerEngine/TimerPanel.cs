/*
 * Holds the scene's PauseTimer flag, which Program reads after each tutorial step.
 */
namespace TimeManagerEngine
{
	public class TimerPanel : wqLocalSingletonBehaviour<TimerPanel>
	{
		public bool PauseTimer;
	}
}
