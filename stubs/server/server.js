// Stand-in for the game's server, which is not part of this project: HTTP on one port and
// socket.io on another, both bound to 127.0.0.1, with all state in memory. It answers what the
// scripts call, from its own state and the request: the profile, notifications, the clothes shop
// and wardrobe, the store's diamond packs, fines, reports and referrals; rooms to host and join,
// the room list, the events of a match passed on to its players, and the end of a match.
// Ports: GAME_HTTP_PORT (3000) and GAME_SOCKET_PORT (3001); GAME_TASKS is each crew member's
// task count (3), GAME_O2_TIMER the seconds to repair the oxygen (30). GAME_SEED makes its random choices repeatable: the codes of hosted rooms, and
// the imposters of each start by the seed and the number of players, in the order they joined.
'use strict';
const http = require('http');
const { Server } = require('socket.io');

const HTTP_PORT = Number(process.env.GAME_HTTP_PORT || 3000);
const SOCKET_PORT = Number(process.env.GAME_SOCKET_PORT || 3001);
const TASKS = Number(process.env.GAME_TASKS || 3);
const SEED = process.env.GAME_SEED;

function seeded(seed) {
  let a = seed >>> 0;
  return () => {
    a = (a + 0x6D2B79F5) >>> 0;
    let t = Math.imul(a ^ (a >>> 15), 1 | a);
    t = (t + Math.imul(t ^ (t >>> 7), 61 | t)) ^ t;
    return ((t ^ (t >>> 14)) >>> 0) / 4294967296;
  };
}
const roomRandom = SEED === undefined ? Math.random : seeded(Number(SEED));

// ---- seeded state ----
const users = new Map();
const products = [
  { id: 'crown', name: 'Crown', image: 'crown', price: '50', discount: '40', type: 'hats', currency: 'diamond' },
  { id: 'cap', name: 'Cap', image: 'cap', price: '20', discount: '0', type: 'hats', currency: 'diamond' },
  { id: 'jeans', name: 'Jeans', image: 'jeans', price: '30', discount: '0', type: 'pants', currency: 'diamond' },
  { id: 'suit', name: 'Suit', image: 'suit', price: '80', discount: '60', type: 'body', currency: 'diamond' },
  { id: 'sunglasses', name: 'Sunglasses', image: 'sunglasses', price: '25', discount: '0', type: 'glasses', currency: 'diamond' },
];
const packs = [
  { sku: 'diamonds_100', title: '100 diamonds', id: 'pack-100', price: 10000, discount: 0 },
  { sku: 'diamonds_500', title: '500 diamonds', id: 'pack-500', price: 50000, discount: 40000 },
];
// A notification reaches every user unless it names its users; the ban, update and web page
// ones name the devices that the README's sessions use to reach those branches.
const notifications = [
  { id: 'n1', type: '1', title: 'News', text: 'A new map is coming soon', audience: null },
  { id: 'n2', type: '1', title: 'Event', text: 'Double coins this weekend', audience: null },
  { id: 'n3', type: '2', title: 'Message', text: 'Welcome to the game', audience: null },
  { id: 'n4', type: '3', title: 'Ban', text: 'You are banned until the fine is paid', audience: 'fined' },
  { id: 'n5', type: '4', title: 'Update', text: 'A new version is out: please update', audience: ['old-device'] },
  { id: 'n6', type: '5', title: 'Web', text: 'http://127.0.0.1/news.html', audience: ['web-device'] },
];
const fines = [{ id: 'fine-1', sku: 'unban_fine', uniqueId: 'banned-device' }];
const rooms = new Map();
const COLORS = [[1, 0, 0], [0, 0, 1], [0, 1, 0], [1, 1, 0], [1, 0.5, 0], [0.6, 0, 1], [0, 1, 1], [1, 0.4, 0.7], [1, 1, 1], [0.4, 0.2, 0]];
const TIMERS = { killCooldown: 20, meetCooldown: 15, sabotageCooldown: 30, startSabotageCooldown: 10, startMeetCooldown: 10,
  startKillCooldown: 10, voteTimer: 15, DiscussionTimer: 15, doorsCooldown: 20, o2Timer: Number(process.env.GAME_O2_TIMER || 30) };

function code(length, letters, random = Math.random) {
  let s = '';
  for (let i = 0; i < length; i++) s += letters[Math.floor(random() * letters.length)];
  return s;
}

function user(uniqueId) {
  if (!users.has(uniqueId)) {
    users.set(uniqueId, { uniqueId, name: '', referral_code: code(6, 'ABCDEFGHJKLMNPQRSTUVWXYZ23456789'), togift: 0,
      hat: '0', shirt: '0', pants: '0', glasses: '0', coin: 100, diamond: 60, ad: true, assets: [], referralBy: null });
  }
  return users.get(uniqueId);
}

function profile(u) {
  const { name, referral_code, hat, shirt, pants, glasses, coin, diamond, ad } = u;
  return { name, referral_code, togift: String(u.togift), hat, shirt, pants, glasses, coin, diamond, ad };
}

function seesNotification(n, u) {
  if (n.audience === null) return true;
  if (n.audience === 'fined') return fines.some(f => f.uniqueId === u.uniqueId);
  return n.audience.includes(u.uniqueId);
}

// ---- HTTP ----
function body(req) {
  return new Promise(resolve => {
    let data = '';
    req.on('data', c => { data += c; });
    req.on('end', () => resolve(Object.fromEntries(new URLSearchParams(data))));
  });
}

function send(res, status, value) {
  res.writeHead(status, { 'Content-Type': 'application/json; charset=utf-8' });
  res.end(JSON.stringify(value));
}

async function handle(req, res) {
  const url = new URL(req.url, 'http://127.0.0.1');
  const q = Object.fromEntries(url.searchParams);
  const route = req.method + ' ' + url.pathname;
  const form = req.method === 'POST' ? await body(req) : {};
  const who = q.uniqueId || form.uniqueId || req.headers.uniqueid;
  if (!who) return send(res, 400, 'uniqueId is missing');
  const u = user(who);
  switch (route) {
    case 'GET /user': return send(res, 200, profile(u));
    case 'POST /user':
      u.token = code(16, 'abcdef0123456789');
      return send(res, 200, u.token);
    case 'POST /id-user':
      return send(res, 200, u.token || '');
    case 'GET /notification':
      return send(res, 200, notifications.filter(n => seesNotification(n, u)).map(({ audience, ...n }) =>
        ({ ...n, status: 'active', createdAt: '2026-12-01', updatedAt: '2026-12-01' })));
    case 'GET /product': return send(res, 200, products.filter(p => !u.assets.includes(p.id)));
    case 'GET /asset': return send(res, 200, products.filter(p => u.assets.includes(p.id)));
    case 'GET /store': return send(res, 200, packs);
    case 'GET /fine': return send(res, 200, fines.filter(f => f.uniqueId === who).map(({ id, sku }) => ({ id, sku })));
    case 'POST /report': return send(res, 200, 'reported');
    case 'POST /referral': {
      const friend = [...users.values()].find(f => f.referral_code === form.referralBy && f !== u);
      if (!friend || u.referralBy) return send(res, 404, 'no such referral code');
      u.referralBy = friend.referral_code;
      friend.togift++;
      return send(res, 200, 'referral kept');
    }
    case 'POST /store-buy': {
      const p = products.find(x => x.id === form.productId);
      if (!p || u.assets.includes(p.id)) return send(res, 404, 'no such product');
      const price = Number(p.discount) > 0 && Number(p.discount) < Number(p.price) ? Number(p.discount) : Number(p.price);
      if (u.diamond < price) return send(res, 402, 'not enough diamonds');
      u.diamond -= price;
      u.assets.push(p.id);
      return send(res, 200, 'bought');
    }
    // A purchase can't be verified with the store here, so no pack is credited and no fine lifted.
    case 'POST /buy':
    case 'POST /fine': return send(res, 402, 'the purchase cannot be verified');
    case 'PUT /name': {
      const codes = String(req.headers.name || '').split(',').filter(c => c !== '');
      u.name = String.fromCharCode(...codes.map(Number));
      return send(res, 200, 'renamed');
    }
  }
  send(res, 404, 'not found');
}

const web = http.createServer((req, res) => handle(req, res).catch(e => send(res, 500, String(e))));
web.listen(HTTP_PORT, '127.0.0.1', () => console.log('HTTP on 127.0.0.1:' + HTTP_PORT));

// ---- socket.io ----
const sockets = http.createServer();
const io = new Server(sockets, { cors: { origin: '*' } });
sockets.listen(SOCKET_PORT, '127.0.0.1', () => console.log('socket.io on 127.0.0.1:' + SOCKET_PORT));

function roomInfo(r) {
  return { name: r.name, imposterNo: r.imposterNo, capacity: r.capacity, id: r.id, joined: r.players.size, ...TIMERS };
}

function parse(value) {
  try { return typeof value === 'string' ? JSON.parse(value) : value || {}; } catch (e) { return {}; }
}

function makeRoom(config, id) {
  while (!id || rooms.has(id)) id = code(5, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', roomRandom);
  const room = { id, seeded: !!config.seeded, name: config.playerName || id, private: String(config.security) === '1',
    capacity: Math.max(2, Number(config.capacity) || 10), imposterNo: Math.max(1, Number(config.imposterNo) || 1),
    players: new Map(), started: false, ended: false, tasksDone: 0, tasksTotal: 0, o2Timer: null, o2Fixed: new Set() };
  rooms.set(id, room);
  return room;
}

// Two public lobbies wait open from the start; they stay when their last player leaves.
makeRoom({ playerName: 'Open lobby', capacity: 10, imposterNo: 1, seeded: true }, 'ALPHA');
makeRoom({ playerName: 'Small lobby', capacity: 6, imposterNo: 2, seeded: true }, 'BRAVO');

function enter(socket, room, data) {
  if (!room) return socket.emit('wrongRoom');
  if (room.started) return socket.emit('startedRoom');
  if (room.players.size >= room.capacity) return socket.emit('completedRoom');
  const used = [...room.players.values()].map(p => p.colorIndex);
  const colorIndex = COLORS.findIndex((c, i) => !used.includes(i));
  const [r, g, b] = COLORS[colorIndex];
  const n = room.players.size;
  const player = { x: -2 + 1.5 * (n % 4), y: 1 - 1.5 * Math.floor(n / 4), color: { r, g, b, a: 1 }, isPlayer: false,
    id: socket.id, playerName: data.playerName || 'Player', task: 0, isImposter: false, admin: n === 0, isDead: false,
    vote: '', voteNo: 0, roomId: room.id, hat: data.hat || '0', glasses: data.glasses || '0', shirt: data.shirt || '0',
    pants: data.pants || '0', colorIndex };
  room.players.set(socket.id, player);
  socket.data.room = room;
  socket.join(room.id);
  socket.emit('joined', publicData(player), roomInfo(room));
}

function publicData(p) {
  const { colorIndex, ...shown } = p;
  return shown;
}

function end(room, impostersWin) {
  if (room.ended) return;
  room.ended = true;
  clearTimeout(room.o2Timer);
  io.to(room.id).emit('end', impostersWin);
}

// After a death or a player leaving: no imposter left, or as many imposters as living crew.
function checkEnd(room) {
  if (!room.started || room.ended) return;
  const alive = [...room.players.values()].filter(p => !p.isDead);
  const imposters = alive.filter(p => p.isImposter).length;
  if (imposters === 0) return end(room, false);
  if (imposters >= alive.length - imposters) end(room, true);
}

function start(room) {
  const all = [...room.players.values()];
  const imposters = Math.min(room.imposterNo, all.length - 1);
  if (room.started || imposters < 1) return;
  const random = SEED === undefined ? Math.random : seeded(Number(SEED) * 31 + all.length);
  const order = all.map((p, i) => i);
  for (let i = order.length - 1; i > 0; i--) {
    const j = Math.floor(random() * (i + 1));
    [order[i], order[j]] = [order[j], order[i]];
  }
  all.forEach((p, i) => { p.isImposter = order.indexOf(i) < imposters; p.task = p.isImposter ? 0 : TASKS; });
  room.tasksTotal = TASKS * (all.length - imposters);
  room.started = true;
  io.to(room.id).emit('start', { Items: all.map(publicData) });
}

const toAll = ['vote', 'task', 'lightOff', 'lightOn', 'o2Off', 'o2On'];
const passedOn = ['ping', 'kill', 'session', 'vote', 'chat', 'killByVote', 'sessionEnd', 'vent', 'ventOut',
  'lightToggle', 'lightOff', 'lightOn', 'o2Off', 'o2On', 'task'];

io.on('connection', socket => {
  socket.on('online', () => socket.emit('online', io.engine.clientsCount));
  socket.on('room', () => {
    for (const r of rooms.values()) if (!r.private) socket.emit(r.started ? 'redRoom' : 'room', roomInfo(r));
  });
  socket.on('join', value => { if (!socket.data.room) { const d = parse(value); enter(socket, rooms.get(d.roomId), d); } });
  socket.on('host', value => { if (!socket.data.room) { const c = parse(value); enter(socket, makeRoom(c), c); } });
  socket.on('start', () => {
    const room = socket.data.room;
    const me = room && room.players.get(socket.id);
    if (me && me.admin) start(room);
  });
  for (const name of passedOn) {
    socket.on(name, (...args) => {
      const room = socket.data.room;
      if (!room) return;
      const d = parse(args[0]);
      const me = room.players.get(socket.id);
      if (name === 'ping' && me) { me.x = d.x; me.y = d.y; }
      (toAll.includes(name) ? io.to(room.id) : socket.to(room.id)).emit(name, ...args);
      if (!room.started || room.ended) return;
      if (name === 'kill' && room.players.has(d.id)) room.players.get(d.id).isDead = true;
      if (name === 'killByVote' && room.players.has(d.id)) room.players.get(d.id).isDead = true;
      if (name === 'task' && me && !me.isImposter && ++room.tasksDone >= room.tasksTotal) end(room, false);
      if (name === 'o2Off') {
        room.o2Fixed.clear();
        clearTimeout(room.o2Timer);
        room.o2Timer = setTimeout(() => end(room, true), TIMERS.o2Timer * 1000);
      }
      if (name === 'o2On') {
        room.o2Fixed.add(d.o2Position);
        if (room.o2Fixed.size >= 2) clearTimeout(room.o2Timer);
      }
      if (name === 'kill' || name === 'killByVote') checkEnd(room);
    });
  }
  socket.on('disconnect', () => {
    const room = socket.data.room;
    if (!room) return;
    const me = room.players.get(socket.id);
    room.players.delete(socket.id);
    io.to(room.id).emit('left', publicData(me));
    if (room.players.size === 0) {
      clearTimeout(room.o2Timer);
      if (!room.seeded) rooms.delete(room.id);
      Object.assign(room, { started: false, ended: false, tasksDone: 0, tasksTotal: 0, o2Timer: null });
      return;
    }
    checkEnd(room);
  });
});
