/*
 * Picks task properties for an A/B segment: segment B gets testBTask, and any other segment gets
 * defaultTask.
 */
using System;using UnityEngine;using Reborn.TaskManaging;
public class TaskPropertiesHelper:MonoBehaviour{public static TaskProperties<T> GetActionBuildingTaskProperty<T>(SegmentTypes segmentType,TaskProperties<T> defaultTask,TaskProperties<T> testBTask) where T:struct,IConvertible{switch(segmentType){case SegmentTypes.B: if(testBTask == null)
	{
	// With no B variant, play mode falls back to defaultTask. Outside play mode, testBTask is
	// passed by ref to AutoGenerateTaskPropertyTest and then returned.
	if(Application.isPlaying)
		return defaultTask;
	else
		AutoGenerateTaskPropertyTest<T>(segmentType,ref testBTask,defaultTask);
	}
	return testBTask;
default: return defaultTask;
}}public static void AutoGenerateTaskPropertyTest<T>(SegmentTypes segmentType,ref TaskProperties<T> TaskPropertyTestB,TaskProperties<T> defaultTask) where T:struct,IConvertible{}}
