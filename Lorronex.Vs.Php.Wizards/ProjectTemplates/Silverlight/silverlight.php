<!DOCTYPE html>
<html>
<head>
<title>$Project$</title>
<script type="text/javascript" src="silverlight.js"></script>
</head>
<body>
<div id="silverlightControlHost">
  <object data="data:application/x-silverlight-2," type="application/x-silverlight-2" width="100%" height="100%">
    <param name="source" value="ClientBin/$SilverlightXAP$"/>
  </object>
</div>
</body>
</html>
