#!/usr/bin/env python3
"""Stand-in for the BMS device on the serial line.

Opens a pseudo-terminal and links its far end to PATH (default /tmp/ttyBMS), so the program can
open PATH as its port. Frames both ways: 0x7E | address | command | length | data | 0x0D, the
length byte being the whole frame's length and the data ASCII text. It starts with the parameters
of MODEL's parameter file in src/ (BWP-JZBJ: dormera_jzbl.xml, the others: dormera_param.xml) and
answers:
  0x01 read parameters   v1,...,vN;b1...bM   (values in file order; switch bits 1 = On)
  0x02 write parameters  stores the same form, answers with no data
  0x03 real-time data    one line in the order of the real-time header of CreateRecordDataCSV
  0x04 record data       BWBM-601/614: as 0x03, the header those two get with either radio button;
                         the others: one line in the order of the record header
  0x05 history record K  one line in the order of CreateOldDataCSV's header, empty when none
  0x06 alarm record K    one line in the order of CreateOldAlarmCSV's header, empty when none
Readings are simulated around the middle of the starting cell alarm values; each one is kept as
a history record, and a cell outside the over/under-voltage alarm values (rows 36 and 38) as an
alarm record.
Usage: bms.py [PATH] [MODEL]
"""
import datetime
import os
import random
import select
import sys
import tty
import xml.etree.ElementTree as ET

PATH = sys.argv[1] if len(sys.argv) > 1 else "/tmp/ttyBMS"
MODEL = sys.argv[2] if len(sys.argv) > 2 else "BWBM-601"
KEEP = 20  # records the device keeps, the oldest dropped first

here = os.path.dirname(os.path.abspath(__file__))
name = "dormera_jzbl.xml" if MODEL == "BWP-JZBJ" else "dormera_param.xml"
root = ET.parse(os.path.join(here, "..", "src", name)).getroot()
values = [p[1].text for p in root.findall("parameter")]
bits = "".join("1" if p[1].text == "On" else "0" for p in root.findall("param_onoff"))
middle = (int(values[36]) + int(values[38])) // 2  # fixed at the start, so a download can move the alarm values onto the readings
history, alarms = [], []
cycle = 12


def now():
    return datetime.datetime.now().strftime("%Y-%m-%d %H:%M:%S")


def reading(cmd):
    """One simulated reading in the column order of the 0x03 or 0x04 header."""
    cells_n, temp_c, temp_p = int(values[0]), int(values[1]), int(values[2])
    cells = [middle + random.randint(-100, 100) for _ in range(cells_n)]
    temps = [random.randint(22, 28) for _ in range(temp_c + temp_p)]
    current = round(random.uniform(-5, 5), 2)
    design = float(values[44])
    remain = float(values[43])
    stamp = now()
    history.append((stamp, cells, temps, current))
    for k, v in enumerate(cells):
        high, low = float(values[36]), float(values[38])
        if v > high or v < low:
            alarms.append("%s,1,%d,%s" % ("Overvoltage" if v > high else "Undervoltage", k + 1, stamp))
    del history[:-KEEP], alarms[:-KEEP]
    balance, switch = "0", bits
    if cmd == 0x03 or MODEL in ("BWBM-601", "BWBM-614"):
        line = [stamp, 1, cells_n, current, design, remain, cycle, 0] + cells + [temp_c + temp_p] + temps + [balance, switch]
    else:
        top, low = max(cells), min(cells)
        line = [len(history), stamp, 0, cells_n, round(sum(cells) / 1000.0, 2), current, remain, design, cycle] + cells + temps
        line += [top, cells.index(top) + 1, low, cells.index(low) + 1, sum(cells) // cells_n, balance, switch]
    return ",".join(str(v) for v in line)


def record(k):
    """History record K in the column order of CreateOldDataCSV's header, or '' when none."""
    if k >= len(history):
        return ""
    stamp, cells, temps, current = history[k]
    ma = int(current * 1000)
    if MODEL == "BWP-JZBJ":
        line = [stamp, 1, round(sum(cells) / 1000.0, 2), ma, cycle] + (cells + [0] * 16)[:16] + (temps + [0] * 6)[:6]
    else:
        line = [stamp, 1, len(cells), ma] + (cells + [0] * 30)[:30] + [0, len(temps)] + (temps + [0] * 8)[:8]
        line += [cycle, int(float(values[43]) * 1000), int(float(values[44]) * 1000), bits]
    return ",".join(str(v) for v in line)


def answer(cmd, data):
    global values, bits
    if cmd == 0x01:
        return ",".join(values) + ";" + bits
    if cmd == 0x02:
        part = data.split(";")
        values, bits = part[0].split(","), part[1]
        return ""
    if cmd in (0x03, 0x04):
        return reading(cmd)
    if cmd == 0x05:
        return record(int(data))
    if cmd == 0x06:
        k = int(data)
        return alarms[k] if k < len(alarms) else ""
    return None


def main():
    master, slave = os.openpty()
    tty.setraw(slave)
    if os.path.lexists(PATH):
        os.remove(PATH)
    os.symlink(os.ttyname(slave), PATH)
    print("BMS %s on %s" % (MODEL, PATH), flush=True)
    buf = b""
    while True:
        select.select([master], [], [])
        buf += os.read(master, 1024)
        start = buf.find(b"\x7e")
        buf = buf[start:] if start >= 0 else b""
        while len(buf) >= 4 and len(buf) >= max(buf[3], 5):
            frame, buf = buf[:max(buf[3], 5)], buf[max(buf[3], 5):]
            text = answer(frame[2], frame[4:-1].decode("ascii"))
            if text is not None:
                body = text.encode("ascii")
                os.write(master, bytes([0x7E, frame[1], frame[2], (len(body) + 5) & 0xFF]) + body + b"\r")


if __name__ == "__main__":
    main()
