/*
 * Declares void callback delegate types for vote, item preview, download, upload, query, data
 * string and save/load results; several carry a success flag or a UGCItem.
 */
using UnityEngine;

public delegate void OnVoteResult(bool vote);
public delegate void OnItemPreview(bool resultOK, UGCItem item);
public delegate void OnImeResult(string text);
public delegate void OnDownloadComplete(bool resultOK, UGCItem item);
public delegate void OnDataResult(string data);
public delegate void OnSaveLoadFinish(byte[] data, object param);
public delegate void OnItemUpload(QueryResponse response);
public delegate void OnQueryResults(QueryResponse response, UGCItem[] items);
