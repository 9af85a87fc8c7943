# Local FTP and implicit FTPS servers for the runs and tests (pyftpdlib), on 127.0.0.1 only.
# Usage: python3 ftpd.py ROOT USER PASSWORD FTP_PORT FTPS_PORT CERTFILE KEYFILE
import sys
from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler, TLS_FTPHandler
from pyftpdlib.servers import FTPServer

root, user, password, ftp_port, ftps_port, certfile, keyfile = sys.argv[1:8]
authorizer = DummyAuthorizer()
authorizer.add_user(user, password, root, perm="elradfmwMT")


class ImplicitTLSHandler(TLS_FTPHandler):
    # Implicit FTPS: TLS starts before the greeting.
    def handle(self):
        self.secure_connection(self.ssl_context)

    def handle_ssl_established(self):
        TLS_FTPHandler.handle(self)


FTPHandler.authorizer = authorizer
ImplicitTLSHandler.authorizer = authorizer
ImplicitTLSHandler.certfile = certfile
ImplicitTLSHandler.keyfile = keyfile
for handler in (FTPHandler, ImplicitTLSHandler):
    handler.passive_ports = range(30000, 30100)

# Both servers share pyftpdlib's one IO loop, which serve_forever runs.
FTPServer(("127.0.0.1", int(ftps_port)), ImplicitTLSHandler)
FTPServer(("127.0.0.1", int(ftp_port)), FTPHandler).serve_forever()
