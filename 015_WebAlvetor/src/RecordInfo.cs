/*
 * Plain holder for a title, creation time and author.
 */
using System;

internal sealed class RecordInfo
{
	public string Title;

	public DateTime Created;

	public string Author;
}
