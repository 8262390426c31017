#!/usr/bin/env python3
# Stand-in for the public geocoder (the XML geocoding service at <address>/maps/api/geocode/xml) that
# 027 CreationVilles (Base de travail › Zones › Création des villes) and 053 GeoLocalisation (LocaliseVille:
# 009's customer record on a new town, 053's task TacheCronCoordonnees; CheckConnexionMaps: 027 GeoVentes)
# ask at the address of the setting « Adresse du géocodeur » (ParamsGeocodeur). No such service is reached
# here. This one looks the towns up in villes.txt beside it (one a line: country code;postcode;town;lat;lng)
# and answers as the callers read: status, a result per town with its address_component (long_name, type)
# and geometry/location lat/lng, « ZERO_RESULTS » for what the list lacks.
#   python3 stubs/Geocodeur/geocodeur.py [port]      (default 8095, on 127.0.0.1)
import os
import sys
import urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape


def normal(texte):
    return " ".join(texte.lower().replace("-", " ").split())


VILLES = []
with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "villes.txt"), encoding="utf-8") as fichier:
    for ligne in fichier:
        if ligne.strip() and not ligne.startswith("#"):
            VILLES.append([champ.strip() for champ in ligne.split(";")])


def cherche(adresse, region):
    """The towns of the region that the address names: « postal_code:CP;country:… » (Création des villes),
    else « CP ,ville pays », « CP pays » or « ville pays » (LocaliseVille)."""
    cp, ville = None, None
    if adresse.startswith("postal_code:"):
        cp = dict(p.split(":", 1) for p in adresse.split(";") if ":" in p)["postal_code"].strip()
    elif "," in adresse:
        cp, ville = adresse.split(",", 1)
        cp = cp.strip()
    elif adresse.split() and any(c.isdigit() for c in adresse.split()[0]):
        cp = adresse.split()[0]
    else:
        ville = adresse
    ville = None if ville is None else normal(ville)
    return [v for v in VILLES if v[0] == region.lower() and (cp is None or v[1] == cp)
            and (ville is None or ville == normal(v[2]) or ville.startswith(normal(v[2]) + " "))]


class Geocodeur(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        if url.path == "/":
            return self.reponse("text/plain", "geocodeur\n")
        if url.path != "/maps/api/geocode/xml":
            return self.send_error(404)
        demande = urllib.parse.parse_qs(url.query)
        if "address" not in demande:
            return self.reponse("text/xml", "<GeocodeResponse><status>INVALID_REQUEST</status></GeocodeResponse>")
        villes = cherche(demande["address"][0], demande.get("region", [""])[0])
        xml = "<GeocodeResponse><status>%s</status>" % ("OK" if villes else "ZERO_RESULTS")
        for pays, cp, nom, lat, lng in villes:
            xml += ("<result><type>locality</type><formatted_address>%s %s</formatted_address>"
                    "<address_component><long_name>%s</long_name><type>locality</type><type>political</type></address_component>"
                    "<address_component><long_name>%s</long_name><type>postal_code</type></address_component>"
                    "<geometry><location><lat>%s</lat><lng>%s</lng></location></geometry></result>"
                    % (escape(cp), escape(nom), escape(nom), escape(cp), lat, lng))
        self.reponse("text/xml", '<?xml version="1.0" encoding="UTF-8"?>' + xml + "</GeocodeResponse>")

    def reponse(self, type, texte):
        corps = texte.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", type + "; charset=UTF-8")
        self.send_header("Content-Length", str(len(corps)))
        self.end_headers()
        self.wfile.write(corps)

    def log_message(self, format, *args):
        pass


if __name__ == "__main__":
    serveur = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8095), Geocodeur)
    print("geocodeur: http://127.0.0.1:%d" % serveur.server_address[1], flush=True)
    serveur.serve_forever()
