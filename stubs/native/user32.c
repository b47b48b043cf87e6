/* Stand-in for user32.dll and the Scintilla window class of SciLexer.dll: CreateWindowEx gives an editor handle with its own document, SendMessage does the text work of the Scintilla messages ScintillaTest.Scintilla sends and, after it, sends the parent window WM_NOTIFY with the save point, modification and update-UI notifications (through Mono's XplatUI.SendMessage, as Mono has no user32); nothing is drawn. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <ctype.h>

/* message numbers as ScintillaTest.Scintilla defines them */
#define SCI_ADDTEXT 2001
#define SCI_INSERTTEXT 2003
#define SCI_CLEARALL 2004
#define SCI_GETLENGTH 2006
#define SCI_GETCURRENTPOS 2008
#define SCI_GETANCHOR 2009
#define SCI_REDO 2011
#define SCI_SELECTALL 2013
#define SCI_SETSAVEPOINT 2014
#define SCI_CANREDO 2016
#define SCI_GOTOLINE 2024
#define SCI_GOTOPOS 2025
#define SCI_SETANCHOR 2026
#define SCI_BEGINUNDOACTION 2078
#define SCI_ENDUNDOACTION 2079
#define SCI_GETCOLUMN 2129
#define SCI_SETCURRENTPOS 2141
#define SCI_SETSELECTIONSTART 2142
#define SCI_GETSELECTIONSTART 2143
#define SCI_SETSELECTIONEND 2144
#define SCI_GETSELECTIONEND 2145
#define SCI_GETLINE 2153
#define SCI_GETLINECOUNT 2154
#define SCI_GETMODIFY 2159
#define SCI_SETSEL 2160
#define SCI_GETTEXTRANGE 2162
#define SCI_LINEFROMPOSITION 2166
#define SCI_POSITIONFROMLINE 2167
#define SCI_CANUNDO 2174
#define SCI_EMPTYUNDOBUFFER 2175
#define SCI_UNDO 2176
#define SCI_CUT 2177
#define SCI_COPY 2178
#define SCI_PASTE 2179
#define SCI_GETTEXT 2182
#define SCI_GETTEXTLENGTH 2183
#define SCI_SETTARGETSTART 2190
#define SCI_GETTARGETSTART 2191
#define SCI_SETTARGETEND 2192
#define SCI_GETTARGETEND 2193
#define SCI_REPLACETARGET 2194
#define SCI_APPENDTEXT 2282
#define SCI_LINELENGTH 2350
#define SCI_GETDOCPOINTER 2357
#define SCI_SETDOCPOINTER 2358
#define SCI_SEARCHANCHOR 2366
#define SCI_SEARCHNEXT 2367
#define SCI_SEARCHPREV 2368
#define SCI_RESERVERBUFFER 4011
#define SCFIND_WHOLEWORD 2
#define SCFIND_MATCHCASE 4
#define TAB_WIDTH 8
#define WM_NOTIFY 0x4E
#define SCN_SAVEPOINTREACHED 2002
#define SCN_SAVEPOINTLEFT 2003
#define SCN_UPDATEUI 2007
#define SCN_MODIFIED 2008
#define SC_MOD_INSERTTEXT 0x1
#define SC_MOD_DELETETEXT 0x2
#define SC_PERFORMED_USER 0x10
#define SC_PERFORMED_UNDO 0x20
#define SC_PERFORMED_REDO 0x40

typedef struct { int insert; int pos; int len; char *text; int group; } Action;

typedef struct {
	int used, refs;
	char *text; int len, cap;
	int *lines; int nlines, linescap, linesok;   /* start of every line, rebuilt after a change */
	Action *acts; int nacts, actscap, cur;       /* undo history; cur actions are applied */
	int savepoint;                               /* value of cur at the save point, -1 when unreachable */
	int depth, group, groups;                    /* open undo groups */
} Doc;

typedef struct { int used, doc, pos, anchor, tstart, tend, search; intptr_t parent; } View;

typedef struct { int cpMin, cpMax; char *text; } TextRange;

/* laid out as ScintillaTest.NMHDR */
typedef struct {
	intptr_t hwndFrom; unsigned idFrom, code, position; int ch, modifiers, modificationType; char *text;
	int length, linesAdded, message; unsigned wParam, lParam; int line, foldLevelNow, foldLevelPrev, margin, listType, x, y;
} Notification;

static Doc *docs; static int ndocs;
static View *views; static int nviews;
static char *clip; static int cliplen;

static Doc *doc_of(int id) { return id > 0 && id <= ndocs && docs[id - 1].used ? &docs[id - 1] : 0; }

static int doc_new(void)
{
	int i;
	for (i = 0; i < ndocs && docs[i].used; i++) ;
	if (i == ndocs) { docs = realloc(docs, ++ndocs * sizeof(Doc)); }
	memset(&docs[i], 0, sizeof(Doc));
	docs[i].used = 1;
	return i + 1;
}

static void doc_release(int id)
{
	Doc *d = doc_of(id);
	int i;
	if (!d || --d->refs > 0) return;
	for (i = 0; i < d->nacts; i++) free(d->acts[i].text);
	free(d->acts); free(d->text); free(d->lines);
	d->used = 0;
}

static void reserve(Doc *d, int n)
{
	if (n + 1 > d->cap) { d->cap = n + 1 + n / 2; d->text = realloc(d->text, d->cap); }
}

static void index_lines(Doc *d)
{
	int i;
	if (d->linesok) return;
	d->nlines = 0;
	for (i = 0; i <= d->len; i++) {
		if (i == 0 || d->text[i - 1] == '\n' || (d->text[i - 1] == '\r' && (i == d->len || d->text[i] != '\n'))) {
			if (d->nlines == d->linescap) { d->linescap = d->linescap * 2 + 16; d->lines = realloc(d->lines, d->linescap * sizeof(int)); }
			d->lines[d->nlines++] = i;
		}
	}
	d->linesok = 1;
}

static int line_of(Doc *d, int pos)
{
	int lo = 0, hi;
	index_lines(d);
	hi = d->nlines - 1;
	while (lo < hi) { int m = (lo + hi + 1) / 2; if (d->lines[m] <= pos) lo = m; else hi = m - 1; }
	return lo;
}

static int line_start(Doc *d, int line) { index_lines(d); return line < 0 || line >= d->nlines ? -1 : d->lines[line]; }
static int line_end(Doc *d, int line) { index_lines(d); return line + 1 < d->nlines ? d->lines[line + 1] : d->len; }
static int clamp(Doc *d, int pos) { return pos < 0 ? 0 : pos > d->len ? d->len : pos; }

/* moves the positions of every view on the document the way the text moved */
static void shift_views(int id, int at, int ins, int del)
{
	int i;
	for (i = 0; i < nviews; i++) {
		int *p[5], k;
		if (!views[i].used || views[i].doc != id) continue;
		p[0] = &views[i].pos; p[1] = &views[i].anchor; p[2] = &views[i].tstart; p[3] = &views[i].tend; p[4] = &views[i].search;
		for (k = 0; k < 5; k++) {
			if (ins && *p[k] > at) *p[k] += ins;
			if (del) *p[k] = *p[k] >= at + del ? *p[k] - del : *p[k] > at ? at : *p[k];
		}
	}
}

static void raw_insert(int id, int at, const char *s, int n)
{
	Doc *d = doc_of(id);
	reserve(d, d->len + n);
	memmove(d->text + at + n, d->text + at, d->len - at);
	memcpy(d->text + at, s, n);
	d->len += n;
	d->text[d->len] = 0;
	d->linesok = 0;
	shift_views(id, at, n, 0);
}

static void raw_delete(int id, int at, int n)
{
	Doc *d = doc_of(id);
	memmove(d->text + at, d->text + at + n, d->len - at - n);
	d->len -= n;
	d->text[d->len] = 0;
	d->linesok = 0;
	shift_views(id, at, 0, n);
}

static void record(Doc *d, int insert, int pos, const char *s, int n)
{
	Action *a;
	int i;
	for (i = d->cur; i < d->nacts; i++) free(d->acts[i].text);
	d->nacts = d->cur;
	if (d->savepoint > d->cur) d->savepoint = -1;
	if (d->nacts == d->actscap) { d->actscap = d->actscap * 2 + 16; d->acts = realloc(d->acts, d->actscap * sizeof(Action)); }
	a = &d->acts[d->nacts++];
	a->insert = insert; a->pos = pos; a->len = n;
	a->text = malloc(n + 1); memcpy(a->text, s, n);
	a->group = d->depth > 0 ? d->group : ++d->groups;
	d->cur = d->nacts;
}

static void edit_insert(int id, int at, const char *s, int n)
{
	if (n <= 0) return;
	record(doc_of(id), 1, at, s, n);
	raw_insert(id, at, s, n);
}

static void edit_delete(int id, int at, int n)
{
	if (n <= 0) return;
	record(doc_of(id), 0, at, doc_of(id)->text + at, n);
	raw_delete(id, at, n);
}

static void begin_group(Doc *d) { if (d->depth++ == 0) d->group = ++d->groups; }
static void end_group(Doc *d) { if (d->depth > 0) d->depth--; }

/* steps back (dir -1) or forward (dir 1) through one undo group; returns the position the caret goes to */
static int undo_redo(View *v, int dir)
{
	Doc *d = doc_of(v->doc);
	int group, pos = -1;
	if (dir < 0 ? d->cur == 0 : d->cur == d->nacts) return -1;
	group = d->acts[dir < 0 ? d->cur - 1 : d->cur].group;
	while (dir < 0 ? d->cur > 0 && d->acts[d->cur - 1].group == group : d->cur < d->nacts && d->acts[d->cur].group == group) {
		Action *a = &d->acts[dir < 0 ? --d->cur : d->cur++];
		if (a->insert == (dir > 0)) { raw_insert(v->doc, a->pos, a->text, a->len); pos = a->pos + a->len; }
		else { raw_delete(v->doc, a->pos, a->len); pos = a->pos; }
	}
	v->pos = v->anchor = pos;
	return pos;
}

static int sel_start(View *v) { return v->pos < v->anchor ? v->pos : v->anchor; }
static int sel_end(View *v) { return v->pos > v->anchor ? v->pos : v->anchor; }

static void replace_sel(View *v, const char *s, int n)
{
	Doc *d = doc_of(v->doc);
	int at = sel_start(v);
	begin_group(d);
	edit_delete(v->doc, at, sel_end(v) - at);
	edit_insert(v->doc, at, s, n);
	end_group(d);
	v->pos = v->anchor = at + n;
}

static int is_word(char c) { return isalnum((unsigned char)c) || c == '_'; }

static int match_at(Doc *d, int p, const char *s, int n, int flags)
{
	int i;
	for (i = 0; i < n; i++) {
		char a = d->text[p + i], b = s[i];
		if (flags & SCFIND_MATCHCASE ? a != b : tolower((unsigned char)a) != tolower((unsigned char)b)) return 0;
	}
	if (flags & SCFIND_WHOLEWORD)
		return (p == 0 || !is_word(d->text[p - 1])) && (p + n == d->len || !is_word(d->text[p + n]));
	return 1;
}

/* searches from the search anchor, forward or backward; a match is selected and its start returned */
static int search(View *v, int flags, const char *s, int forward)
{
	Doc *d = doc_of(v->doc);
	int n = (int)strlen(s), p;
	if (n == 0) return -1;
	if (forward) { for (p = v->search; p + n <= d->len; p++) if (match_at(d, p, s, n, flags)) break; if (p + n > d->len) return -1; }
	else { for (p = v->search - n; p >= 0; p--) if (match_at(d, p, s, n, flags)) break; if (p < 0) return -1; }
	v->anchor = p;
	v->pos = p + n;
	return p;
}

static int column_of(Doc *d, int pos)
{
	int i, col = 0;
	for (i = line_start(d, line_of(d, pos)); i < pos; i++)
		col = d->text[i] == '\t' ? (col / TAB_WIDTH + 1) * TAB_WIDTH : col + 1;
	return col;
}

static int breaks(const char *s, int n)
{
	int i, k = 0;
	for (i = 0; i < n; i++) k += s[i] == '\n' || (s[i] == '\r' && (i + 1 == n || s[i + 1] != '\n'));
	return k;
}

/* calls System.Windows.Forms.XplatUI.SendMessage(parent, WM_NOTIFY, 0, n) through the running Mono runtime */
static void send_parent(intptr_t parent, Notification *n)
{
	static void *method;
	static void *(*invoke)(void *, void *, void **, void **);
	intptr_t zero = 0, lp = (intptr_t)n;
	int msg = WM_NOTIFY;
	void *args[4] = { &parent, &msg, &zero, &lp };
	if (!method) {
		void *(*image)(const char *) = dlsym(RTLD_DEFAULT, "mono_image_loaded");
		void *(*klass)(void *, const char *, const char *) = dlsym(RTLD_DEFAULT, "mono_class_from_name");
		void *(*find)(void *, const char *, int) = dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
		invoke = dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
		method = find(klass(image("System.Windows.Forms"), "System.Windows.Forms", "XplatUI"), "SendMessage", 4);
	}
	invoke(method, 0, args, 0);
}

/* notifies the parents of every view on the document, or of the view w only; a is the action done (how: SC_PERFORMED_*) */
static void notify(int id, View *w, int code, Action *a, int how)
{
	Notification n;
	int i;
	memset(&n, 0, sizeof n);
	n.code = code;
	if (a) {
		n.modificationType = (a->insert == (how != SC_PERFORMED_UNDO) ? SC_MOD_INSERTTEXT : SC_MOD_DELETETEXT) | how;
		n.position = a->pos;
		n.length = a->len;
		n.linesAdded = (n.modificationType & SC_MOD_INSERTTEXT ? 1 : -1) * breaks(a->text, a->len);
	}
	for (i = 0; i < nviews; i++)
		if (views[i].used && views[i].doc == id && (!w || w == &views[i])) { n.hwndFrom = i + 1; send_parent(views[i].parent, &n); }
}

intptr_t CreateWindowEx(int exStyle, const char *className, const char *windowName, int style, int x, int y, int width, int height,
	intptr_t parent, intptr_t menu, intptr_t instance, intptr_t param)
{
	int i;
	if (strcmp(className, "Scintilla") != 0) return 0;
	for (i = 0; i < nviews && views[i].used; i++) ;
	if (i == nviews) views = realloc(views, ++nviews * sizeof(View));
	memset(&views[i], 0, sizeof(View));
	views[i].used = 1;
	views[i].doc = doc_new();
	views[i].parent = parent;
	docs[views[i].doc - 1].refs = 1;
	return i + 1;
}

static int message(View *v, unsigned int msg, int wParam, intptr_t lParam)
{
	Doc *d = doc_of(v->doc);
	char *s = (char *)lParam;
	int n, a;
	switch (msg) {
	case SCI_ADDTEXT:
		edit_insert(v->doc, v->pos, s, wParam);
		v->pos = v->anchor = v->pos + wParam;
		return 0;
	case SCI_APPENDTEXT:
		edit_insert(v->doc, d->len, s, wParam);
		return 0;
	case SCI_INSERTTEXT:
		edit_insert(v->doc, wParam < 0 ? v->pos : clamp(d, wParam), s, (int)strlen(s));
		return 0;
	case SCI_CLEARALL:
		edit_delete(v->doc, 0, d->len);
		v->pos = v->anchor = 0;
		return 0;
	case SCI_GETLENGTH:
	case SCI_GETTEXTLENGTH:
		return d->len;
	case SCI_GETTEXT:
		n = wParam - 1 < d->len ? wParam - 1 : d->len;
		if (!s) return d->len;
		if (n < 0) return 0;
		memcpy(s, d->text, n);
		s[n] = 0;
		return n;
	case SCI_GETTEXTRANGE: {
		TextRange *tr = (TextRange *)lParam;
		int from = clamp(d, tr->cpMin), to = tr->cpMax < 0 ? d->len : clamp(d, tr->cpMax);
		n = to > from ? to - from : 0;
		memcpy(tr->text, d->text + from, n);
		tr->text[n] = 0;
		return n; }
	case SCI_GETLINECOUNT:
		index_lines(d);
		return d->nlines;
	case SCI_LINEFROMPOSITION:
		return line_of(d, clamp(d, wParam));
	case SCI_POSITIONFROMLINE:
		return line_start(d, wParam);
	case SCI_LINELENGTH:
		a = line_start(d, wParam);
		return a < 0 ? 0 : line_end(d, wParam) - a;
	case SCI_GETLINE:
		a = line_start(d, wParam);
		if (a < 0) return 0;
		n = line_end(d, wParam) - a;
		if (s) { memcpy(s, d->text + a, n); s[n] = 0; } /* the terminator keeps the marshalled buffer clean */
		return n;
	case SCI_GETCOLUMN:
		return column_of(d, clamp(d, wParam));
	case SCI_GETCURRENTPOS:
		return v->pos;
	case SCI_GETANCHOR:
		return v->anchor;
	case SCI_SETCURRENTPOS:
		v->pos = clamp(d, wParam);
		return 0;
	case SCI_SETANCHOR:
		v->anchor = clamp(d, wParam);
		return 0;
	case SCI_GOTOPOS:
		v->pos = v->anchor = clamp(d, wParam);
		return 0;
	case SCI_GOTOLINE:
		index_lines(d);
		v->pos = v->anchor = line_start(d, wParam < 0 ? 0 : wParam >= d->nlines ? d->nlines - 1 : wParam);
		return 0;
	case SCI_SETSEL:
		v->anchor = clamp(d, wParam);
		v->pos = lParam < 0 ? d->len : clamp(d, (int)lParam);
		return 0;
	case SCI_SETSELECTIONSTART:
		v->anchor = clamp(d, wParam);
		if (v->pos < v->anchor) v->pos = v->anchor;
		return 0;
	case SCI_SETSELECTIONEND:
		v->pos = clamp(d, wParam);
		if (v->anchor > v->pos) v->anchor = v->pos;
		return 0;
	case SCI_GETSELECTIONSTART:
		return sel_start(v);
	case SCI_GETSELECTIONEND:
		return sel_end(v);
	case SCI_SELECTALL:
		v->anchor = 0;
		v->pos = d->len;
		return 0;
	case SCI_SETTARGETSTART:
		v->tstart = clamp(d, wParam);
		return 0;
	case SCI_SETTARGETEND:
		v->tend = clamp(d, wParam);
		return 0;
	case SCI_GETTARGETSTART:
		return v->tstart;
	case SCI_GETTARGETEND:
		return v->tend;
	case SCI_REPLACETARGET:
		n = wParam < 0 ? (int)strlen(s) : wParam;
		a = v->tstart < v->tend ? v->tstart : v->tend;
		begin_group(d);
		edit_delete(v->doc, a, (v->tstart > v->tend ? v->tstart : v->tend) - a);
		edit_insert(v->doc, a, s, n);
		end_group(d);
		v->tstart = a;
		v->tend = a + n;
		return n;
	case SCI_SEARCHANCHOR:
		v->search = sel_start(v);
		return 0;
	case SCI_SEARCHNEXT:
	case SCI_SEARCHPREV:
		return search(v, wParam, s, msg == SCI_SEARCHNEXT);
	case SCI_COPY:
	case SCI_CUT:
		a = sel_start(v);
		cliplen = sel_end(v) - a;
		clip = realloc(clip, cliplen + 1);
		memcpy(clip, d->text + a, cliplen);
		if (msg == SCI_CUT) replace_sel(v, "", 0);
		return 0;
	case SCI_PASTE:
		if (clip) replace_sel(v, clip, cliplen);
		return 0;
	case SCI_SETSAVEPOINT:
		d->savepoint = d->cur;
		return 0;
	case SCI_GETMODIFY:
		return d->cur != d->savepoint;
	case SCI_EMPTYUNDOBUFFER:
		for (n = 0; n < d->nacts; n++) free(d->acts[n].text);
		d->savepoint = d->savepoint == d->cur ? 0 : -1;
		d->nacts = d->cur = d->depth = 0;   /* no undo group stays open */
		return 0;
	case SCI_BEGINUNDOACTION:
		begin_group(d);
		return 0;
	case SCI_ENDUNDOACTION:
		end_group(d);
		return 0;
	case SCI_CANUNDO:
		return d->cur > 0;
	case SCI_CANREDO:
		return d->cur < d->nacts;
	case SCI_UNDO:
		undo_redo(v, -1);
		return 0;
	case SCI_REDO:
		undo_redo(v, 1);
		return 0;
	case SCI_GETDOCPOINTER:
		return v->doc;
	case SCI_SETDOCPOINTER:
		n = lParam ? (int)lParam : doc_new();
		if (!doc_of(n)) return 0;
		doc_of(n)->refs++;
		doc_release(v->doc);
		v->doc = n;
		v->pos = v->anchor = v->tstart = v->tend = v->search = 0;
		return 0;
	case SCI_RESERVERBUFFER:
		reserve(d, (int)lParam);
		return d->text != 0;
	}
	return 0;
}

/* does the message, then tells the parents what it changed: save point crossed, each action done, caret or text moved */
int SendMessage(intptr_t hwnd, unsigned int msg, int wParam, intptr_t lParam)
{
	View *v = hwnd > 0 && hwnd <= nviews && views[hwnd - 1].used ? &views[hwnd - 1] : 0;
	Doc *d;
	int id, cur, modified, pos, anchor, r, i;
	if (!v) return 0;
	id = v->doc; d = doc_of(id); cur = d->cur; modified = d->cur != d->savepoint; pos = v->pos; anchor = v->anchor;
	r = message(v, msg, wParam, lParam);
	if (v->doc != id) return r;
	if ((d->cur != d->savepoint) != modified) notify(id, 0, modified ? SCN_SAVEPOINTREACHED : SCN_SAVEPOINTLEFT, 0, 0);
	if (msg == SCI_UNDO) for (i = cur; i-- > d->cur; ) notify(id, 0, SCN_MODIFIED, &d->acts[i], SC_PERFORMED_UNDO);
	else for (i = cur; i < d->cur; i++) notify(id, 0, SCN_MODIFIED, &d->acts[i], msg == SCI_REDO ? SC_PERFORMED_REDO : SC_PERFORMED_USER);
	if ((d->cur != cur && msg != SCI_EMPTYUNDOBUFFER) || v->pos != pos || v->anchor != anchor) notify(id, v, SCN_UPDATEUI, 0, 0);
	return r;
}

int SetWindowPos(intptr_t hwnd, intptr_t after, int x, int y, int cx, int cy, int flags) { return 1; }
int SetCursorPos(int x, int y) { return 1; }
int ClipCursor(void *rect) { return 1; }
