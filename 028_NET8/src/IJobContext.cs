/*
 * Queries a job's document, source, title, page count, flags, file size and properties, and opens
 * a disposable scope.
 */
using System;
using System.Collections.Generic;

internal interface IJobContext
{
	IDisposable BeginScope();

	DocumentInfo GetDocument();

	SourceInfo GetSource();

	string GetTitle();

	int GetPageCount();

	bool IsEncrypted();

	bool IsReadOnly();

	long GetFileSize();

	bool IsModified();

	Dictionary<string, string> GetProperties();

	bool HasErrors();
}
