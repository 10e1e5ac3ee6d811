/*
 * Signature for reporting progress on an item by id; the outcome comes back through the bool
 * callback, not through a return value.
 */
namespace GooglePlayGames {
	using System;

	delegate void ReportProgress (string id, double progress, Action<bool> callback);
}
