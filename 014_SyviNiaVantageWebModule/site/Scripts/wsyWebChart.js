/* Chart images of WebChart: create() remembers each chart and sizes its image URL to the page,
   changeType() swaps the chart type (bar, hbar, pie) and reloads the image. */
var wsy = wsy || {};
wsy.webchart = {
  charts: {},
  url: function (chart) {
    return chart.renderUrl + '?id=' + encodeURIComponent(chart.id) + '&type=' + chart.type +
      '&col=' + encodeURIComponent(chart.column) + '&count=' + chart.count +
      '&w=' + chart.width() + '&h=' + chart.height();
  },
  create: function (id, imageId, renderUrl, type, width, height, column, count) {
    var chart = { id: id, imageId: imageId, renderUrl: renderUrl, type: type, width: width, height: height, column: column, count: count };
    wsy.webchart.charts[id] = chart;
    document.getElementById(imageId).src = wsy.webchart.url(chart);
  },
  changeType: function (id, type) {
    var chart = wsy.webchart.charts[id];
    if (!chart) return;
    chart.type = type;
    document.getElementById(chart.imageId).src = wsy.webchart.url(chart);
  }
};
