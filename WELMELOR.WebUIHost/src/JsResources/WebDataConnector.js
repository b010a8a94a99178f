// The data connector that a DTM's web user interface is handed (served as /FDT_CommonFiles/WebDataConnector.js):
// each call goes to the host objects that WebUiHostControl adds to the page (PrivateFdtWebDataConnector,
// PrivateFdtWebTrace); requests and responses travel as JSON strings.
class FdtWebDataConnector {
    init(wssUrl, systemTag, functionId, invokeId) {
        return chrome.webview.hostObjects.PrivateFdtWebDataConnector.Init(wssUrl, systemTag, functionId, invokeId);
    }

    async sendMessagesAsync(request) {
        const response = await chrome.webview.hostObjects.PrivateFdtWebDataConnector.SendMessagesAsync(JSON.stringify(request));
        return response ? JSON.parse(response) : response;
    }

    async cancelSendMessagesAsync(requestId) {
        const result = await chrome.webview.hostObjects.PrivateFdtWebDataConnector.CancelSendMessagesAsync(requestId);
        return result ? JSON.parse(result) : result;
    }

    trace(level, context, message, error) {
        return chrome.webview.hostObjects.PrivateFdtWebTrace.Trace(level, context, message, error);
    }

    isTraceLevelEnabled(level) {
        return chrome.webview.hostObjects.PrivateFdtWebTrace.IsTraceLevelEnabled(level);
    }
}
