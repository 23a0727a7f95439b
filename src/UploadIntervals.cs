/*
 * Holds two serialized integer intervals, for user and city uploads.
 */
using System;

[Serializable]
public class UploadIntervals
{
	public int userUploadInterval;

	public int cityUploadInterval;
}
