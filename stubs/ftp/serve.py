#!/usr/bin/python3
"""Stand-in for the game server: an FTP server on 127.0.0.1:2121 with the account that the
launcher's Downloader sends. At start it zips the catalogues (stubs/catalogue: english.zip and
german.zip, each with its games.xml and the shared images/) and each game package folder in
stubs/games (<folder>.zip) into a temporary folder, and serves that folder read-only."""
import os
import tempfile
import zipfile

from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer

STUBS = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))


def add_folder(archive, folder, prefix=""):
    for root, _, files in os.walk(folder):
        for name in sorted(files):
            path = os.path.join(root, name)
            archive.write(path, prefix + os.path.relpath(path, folder).replace(os.sep, "/"))


def main():
    served = tempfile.mkdtemp(prefix="gameserver-")
    catalogue = os.path.join(STUBS, "catalogue")
    for language in ("english", "german"):
        with zipfile.ZipFile(os.path.join(served, language + ".zip"), "w") as archive:
            add_folder(archive, os.path.join(catalogue, language))
            add_folder(archive, os.path.join(catalogue, "images"), "images/")
    games = os.path.join(STUBS, "games")
    for game in sorted(os.listdir(games)):
        with zipfile.ZipFile(os.path.join(served, game + ".zip"), "w") as archive:
            add_folder(archive, os.path.join(games, game))

    authorizer = DummyAuthorizer()
    authorizer.add_user("<ftp-user>", "<ftp-password>", served, perm="elr")
    handler = FTPHandler
    handler.authorizer = authorizer
    FTPServer(("127.0.0.1", 2121), handler).serve_forever()


if __name__ == "__main__":
    main()
