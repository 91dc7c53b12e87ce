/// <summary>
/// A state of FSM&lt;T&gt;: Enter when it becomes current, Execute on each Update, Exit when it is left.
/// </summary>
public interface IFSMState<T>
{
	void Enter(T entity);
	void Execute(T entity);
	void Exit(T entity);
}
