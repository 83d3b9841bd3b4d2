#!/usr/bin/env python3
"""Stand-in for the target unit that the loader updates, a device that these machines lack.

It makes a pseudo-terminal in raw mode, links it at the port name it is given (the program
lists /dev/ttyS*, so take /dev/ttyS90 to /dev/ttyS99), and answers the loader's frames: STX,
address, channel "00", the command text ("92,W,"), parameters, ETX, two hex digits of the sum,
EOT. It prints a line for each command, and for each 92 (main) or 94 (sub) area an AREA line
with its load address, length, announced sum, the sum of the bytes received and whether they
match. It answers no sooner than a 38400-baud line would carry the command and the reply. Ends
on SIGTERM or SIGINT, removing the link.
"""
import argparse
import os
import select
import signal
import sys
import time
import tty

STX, ETX, EOT, ACK, NAK, BUSY = 0x02, 0x03, 0x04, 0x06, 0x15, 0x1A


def frame(addr, cmd, param):
    body = bytes([STX]) + addr + b'00' + cmd + param + bytes([ETX])
    return body + b'%02X' % (-sum(body) & 0xFF) + bytes([EOT])


def take_frame(buf):
    """The first whole frame in buf and the rest. 92,W data are raw bytes that may hold ETX and
    EOT, so a frame ends at the first EOT after ETX and two digits that match the sum."""
    start = buf.find(bytes([STX]))
    if start < 0:
        return None, b''
    buf = buf[start:]
    i = buf.find(bytes([ETX]), 1)
    while 0 < i and i + 3 < len(buf):
        if buf[i + 3] == EOT and buf[i + 1:i + 3] == b'%02X' % (-sum(buf[:i + 1]) & 0xFF):
            return buf[:i + 4], buf[i + 4:]
        i = buf.find(bytes([ETX]), i + 1)
    return None, buf


class Unit:
    def __init__(self, args):
        self.args = args
        self.mode = {'W0': args.mode.encode(), 'W8': args.sub_mode.encode()}
        self.area = None

    def answer(self, data):
        addr, cmd, param = data[1:3], data[5:10], data[10:-4]
        name = cmd[:4].decode('ascii', 'replace')
        block = name in ('92,W', '94,W')
        shown = '%s (%d bytes)' % (param[:8].decode(), len(param) - 9) if block else param.decode('ascii', 'replace')
        print(addr.decode(), name, shown, flush=True)
        if name == self.args.ignore:
            return None
        if name == 'RC,R':
            return frame(addr, cmd, self.args.model.encode())
        if name == 'EN,R':
            return frame(addr, cmd, b'1' if self.args.locked else b'0')
        if name in ('W0,R', 'W8,R'):
            return frame(addr, cmd, self.mode[name[:2]])
        if name in ('WU,W', 'W8,W'):
            side = 'W0' if name == 'WU,W' else 'W8'
            self.mode[side] = param[:1]
            print('MODE', 'main' if side == 'W0' else 'sub', param[:1].decode(), flush=True)
            return frame(addr, cmd, bytes([ACK]) if side == 'W0' else param[:1])
        if name in ('90,S', '91,S', '93,S', 'RO,W'):
            return frame(addr, cmd, bytes([ACK]))
        if name in ('92,S', '94,S'):
            load, length, total = (int(x, 16) for x in param.decode().split(','))
            self.area = dict(kind=name[:2], load=load, length=length, sum=total, data=bytearray(length), got=0)
            return frame(addr, cmd, bytes([ACK]))
        if block:
            offset = int(param[:8], 16) - self.area['load']
            payload = param[9:] if name == '92,W' else bytes.fromhex(param[9:].decode())
            count = max(0, min(len(payload), self.area['length'] - offset)) if offset >= 0 else 0
            self.area['data'][offset:offset + count] = payload[:count]
            self.area['got'] += count
            return frame(addr, cmd, bytes([ACK]))
        if name in ('92,E', '94,E'):
            self.report()
            return frame(addr, cmd, bytes([ACK]))
        if name == '92,G':
            # busy once, then done
            result = BUSY if self.area['busy'] else (ACK if self.area['match'] else NAK)
            self.area['busy'] = False
            return frame(addr, cmd, bytes([result]))
        if name == '92,R':
            return frame(addr, cmd, self.args.updater.encode())
        return frame(addr, cmd, bytes([NAK]))

    def report(self):
        area = self.area
        received = sum(area['data']) & 0xFFFF
        area['match'] = area['got'] == area['length'] and received == area['sum']
        area['busy'] = True
        print('AREA %s load=%08X length=%08X sum=%04X received=%04X %s' % (
            area['kind'], area['load'], area['length'], area['sum'], received,
            'match' if area['match'] else 'MISMATCH'), flush=True)
        if self.args.out:
            with open(os.path.join(self.args.out, '%s_%08X.bin' % (area['kind'], area['load'])), 'wb') as f:
                f.write(area['data'])


def main():
    parser = argparse.ArgumentParser(description='Stand-in for the target unit on a pseudo-terminal.')
    parser.add_argument('port', help='the name to link the pseudo-terminal at, e.g. /dev/ttyS90')
    parser.add_argument('--mode', default='0', help='main mode at start: 0 normal, 1 update')
    parser.add_argument('--sub-mode', default='0', help='sub mode at start: 0 normal, 1 update')
    parser.add_argument('--locked', action='store_true', help='refuse EN (rewriting prohibited)')
    parser.add_argument('--updater', default='00060000', help='the 92,R answer: the current updater area')
    parser.add_argument('--model', default='TARGET-01', help='the RC,R answer')
    parser.add_argument('--ignore', help='a command left unanswered, e.g. 92,R')
    parser.add_argument('--out', help='a folder to write each area to')
    args = parser.parse_args()

    master, slave = os.openpty()
    tty.setraw(slave)
    if os.path.lexists(args.port):
        os.unlink(args.port)
    os.symlink(os.ttyname(slave), args.port)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    print('target unit on', args.port, flush=True)
    unit, buf = Unit(args), b''
    try:
        while True:
            if select.select([master], [], [], 0.2)[0]:
                buf += os.read(master, 65536)
                data, buf = take_frame(buf)
                while data:
                    reply = unit.answer(data)
                    if reply:
                        # no sooner than a 38400-baud line carries the command and the reply
                        time.sleep((len(data) + len(reply)) * 10 / 38400)
                        os.write(master, reply)
                    data, buf = take_frame(buf)
            elif buf:
                # nothing more came, so the frame's sum never matched
                print('bad frame', buf[:10], flush=True)
                os.write(master, frame(buf[1:3], buf[5:10], bytes([NAK])))
                buf = b''
    except KeyboardInterrupt:
        pass
    finally:
        os.unlink(args.port)


if __name__ == '__main__':
    main()
