/*
 * Base for a state object: RegisterState gives it its owner, and its hooks do nothing unless
 * overridden.
 */
using System;


public class FSMState<T,U>
{
	protected T entity;

	public void RegisterState( T entity )
	{
		this.entity = entity;
	}
	
	public virtual U StateID
	{
		get
		{
			// Subclasses must override StateID, or reading it throws.
			throw new ArgumentException( "State ID not spicified in child class" );
		}
	}
	
	public virtual void Enter()
	{

	}
		
	public virtual void Execute()
	{

	}
	
	public virtual void Exit()
	{

	}
}
