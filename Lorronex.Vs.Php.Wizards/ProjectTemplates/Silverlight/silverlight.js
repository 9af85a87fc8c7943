// Loads the Silverlight plug-in for the page that silverlight.php writes.
if (!window.Silverlight) {
  window.Silverlight = {};
}
Silverlight.isInstalled = function () {
  return navigator.plugins["Silverlight Plug-In"] !== undefined;
};
