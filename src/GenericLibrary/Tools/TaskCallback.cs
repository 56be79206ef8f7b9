/*
 * Callback signature that receives the Task and an untyped object array.
 */
using System;

namespace com.Lorvabex.GenericLibrary.Tools
{
	public delegate void TaskCallback(Task task,Object[] obj);
}
