#pragma warning disable 1591

using System;
using System.Collections.Generic;

/// <summary>
/// Provides a thread safe pool for any type that has a default
/// constructor
/// </summary>
/// <typeparam name="T"></typeparam>
public sealed class ObjectPool<T> where T : new()
{
	Stack<T> stack = new Stack<T>();
	Object syncRoot = new object();
	/// <summary>
	/// Prepopulates the pool
	/// </summary>
	/// <param name="size"></param>
	public ObjectPool(int size)
	{
		//Preallocate the specified amount of objects
		this.stack = new Stack<T>(size);
		// Fills the stack to size; Rent still creates new objects when it runs empty, so size is
		// not a cap.
		for (int j = 0; j < size; j++) 
          this.stack.Push(new T());
	}
	/// <summary>
	/// Gets a node from the pool
	/// </summary>
	/// <returns>the new node</returns>
	public T Rent()
	{
		lock (this.syncRoot)
		{
			// When the pool is empty a fresh object is returned instead of blocking.
			if (this.stack.Count == 0) return new T();
			return this.stack.Pop();
		}
	}
	/// <summary>
	/// Returns the specified node to the pool
	/// </summary>
	/// <param name="node">The node to return</param>
	public void Return(T node)
	{
		// Null is dropped; nothing stops the same object from being returned twice and then rented
		// twice.
		if (node == null) return;
		lock (this.syncRoot)
		{
			this.stack.Push(node);
		}
	}
}
#pragma warning restore 1591
