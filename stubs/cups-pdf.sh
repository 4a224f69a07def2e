#!/usr/bin/env bash
# The page printer's stand-in: Debian's CUPS with its PDF printer (printer-driver-cups-pdf), which
# start.sh and tests/run.sh call. It starts cupsd where no scheduler answers, sets up the queue
# PolarisPDF and makes it the default printer, which Mono's System.Drawing.Printing reads through
# libcups (libcups.so.2). Each job becomes a PDF file in /var/spool/cups-pdf/<user name>
# (/etc/cups/cups-pdf-polaris.conf). Setting it up needs root; otherwise the queue must be there.
[ "$(id -u)" = 0 ] || exit 0
running() { LC_ALL=C lpstat -r 2>/dev/null | grep -q "is running"; }
running || { cupsd; for i in $(seq 50); do running && break; sleep 0.2; done; }
echo 'Out /var/spool/cups-pdf/${USER}' > /etc/cups/cups-pdf-polaris.conf
lpstat -v PolarisPDF >/dev/null 2>&1 || lpadmin -p PolarisPDF -E -v cups-pdf:/polaris -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null
lpadmin -d PolarisPDF
