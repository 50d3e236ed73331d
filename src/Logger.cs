/*
 * Declares a logger whose Add takes a mouse position and whose WriteResult takes no arguments.
 */
using UnityEngine;

public class Logger
{	
	public Logger()
	{
		
	}
	
	public void Add(Vector2 mousePosition)
	{
	}

	public void WriteResult()
	{
	}
}
