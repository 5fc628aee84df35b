/* Small helpers the web module's pages call: ajaxRequest (GET with a callback), monitorTask (the task
   monitor page polls TaskMonitorData.ashx) and confirmation (the WebView's further-analysis icon). */
function ajaxRequest(url, callback) {
  var request = new XMLHttpRequest();
  request.onreadystatechange = function () {
    if (request.readyState == 4 && request.status == 200)
      callback(request.responseText);
  };
  request.open('GET', url, true);
  request.send(null);
}

function monitorTask(url) {
  ajaxRequest(url + (url.indexOf('?') < 0 ? '?' : '&') + 't=' + new Date().getTime(), function (response) {
    var task = eval('(' + response + ')');
    document.getElementById('taskName').innerHTML = task.name;
    document.getElementById('taskAction').innerHTML = task.action;
    document.getElementById('taskBar').style.width = Math.max(0, Math.min(100, task.progress)) + '%';
    if (task.succeeded) {
      if (task.targetPath != '')
        window.location = task.targetPath;
      return;
    }
    if (task.failed || task.interrupted) {
      document.getElementById('taskRunning').style.display = 'none';
      document.getElementById('taskFailed').style.display = 'block';
      document.getElementById('taskError').innerHTML = task.interrupted ? ('Stopped by ' + task.abortedby) : task.error;
      return;
    }
    window.setTimeout(function () { monitorTask(url); }, 1000);
  });
}

function confirmation(expression) {
  if (window.confirm('Analyse further with the filter ' + expression + ' ?')) {
    var box = document.getElementById('furtherAnalysisFilter');
    if (box) {
      box.value = expression;
      box.form.submit();
    }
  }
}
