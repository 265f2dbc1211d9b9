/*
 * Stand-in for the Windows ODBC driver "Microsoft Text Driver (*.txt; *.csv)" that the ROC_ETIP
 * CSV import opens: a small ODBC driver for unixODBC (libtextodbc.so), registered in
 * odbcinst.ini under that name by stubs/setup.sh.
 * Connection string: Dbq=<folder> (Windows form with backslashes, other case and 8.3 names
 * accepted). Only statement: select * from [<file>] (or a plain name), the file in that folder.
 * The first line gives the column names (empty or missing ones are F<n>); a row may be wider than
 * it, the table has as many columns as its widest line. Cells are text (SQL_VARCHAR), quotes are
 * stripped ("" inside quotes is one quote), an empty cell is NULL, blank lines are skipped.
 * Holds only the calls that unixODBC passes on for Mono's System.Data.Odbc
 * (OdbcConnection.Open, OdbcDataAdapter.Fill): handles, attributes, SQLDriverConnect,
 * SQLGetInfo (driver ODBC version), SQLExecDirect, result columns, SQLFetch, SQLGetData (char
 * and wide char), diagnostics.
 */
#include <limits.h>
#include <stdlib.h>
#include <sql.h>
#include <sqlext.h>
#include "../kernel32/shortname.h"

typedef struct Handle {
	struct Handle *dbc;		/* STMT: its connection */
	char state[6], msg[PATH_MAX + 64];	/* last diagnostic, state "" = none */
	char dir[PATH_MAX];		/* DBC: the Dbq folder */
	char **names, **cells;	/* STMT: column names, cells row by row (NULL = empty) */
	int cols, rows, row;	/* row: current row, -1 before the first */
	int gcol, gdone;		/* SQLGetData: column in progress, all of it given */
	char *gbuf;				/* its value in the requested type */
	size_t glen, goff;		/* its length and the bytes given so far */
} Handle;

static SQLRETURN fail(Handle *h, const char *state, const char *msg, const char *arg)
{
	snprintf(h->state, sizeof h->state, "%s", state);
	snprintf(h->msg, sizeof h->msg, "[TextODBC] %s%s", msg, arg ? arg : "");
	return SQL_ERROR;
}

static void clear_result(Handle *s)
{
	for (int i = 0; i < s->cols; i++)
		free(s->names[i]);
	for (long i = 0; i < (long)s->rows * s->cols; i++)
		free(s->cells[i]);
	free(s->names);
	free(s->cells);
	free(s->gbuf);
	s->names = s->cells = NULL;
	s->gbuf = NULL;
	s->cols = s->rows = 0;
	s->row = s->gcol = -1;
}

/* Splits text into records of fields; returns the record count, *width the widest record. */
static int parse_csv(const char *p, const char *end, char ****recs, int **counts, int *width)
{
	int n = 0;
	*recs = NULL;
	*counts = NULL;
	*width = 0;
	while (p < end) {
		if (*p == '\n' || (*p == '\r' && p + 1 < end && p[1] == '\n')) {
			p += *p == '\r' ? 2 : 1;
			continue;
		}
		char **fields = NULL;
		int nf = 0;
		for (;;) {
			char *f = malloc(end - p + 1);
			size_t k = 0;
			int quoted = 0;
			while (p < end) {
				if (*p == '"' && (quoted || k == 0)) {
					if (quoted && p + 1 < end && p[1] == '"')
						f[k++] = *++p;
					else
						quoted = !quoted;
					p++;
				} else if (!quoted && (*p == ',' || *p == '\n')) {
					break;
				} else {
					f[k++] = *p++;
				}
			}
			if (k && f[k - 1] == '\r' && (p == end || *p == '\n'))
				k--;
			f[k] = 0;
			if (!k) {
				free(f);
				f = NULL;
			}
			fields = realloc(fields, (nf + 1) * sizeof *fields);
			fields[nf++] = f;
			if (p < end && *p == ',') {
				p++;
				continue;
			}
			if (p < end)
				p++;	/* the '\n' */
			break;
		}
		*recs = realloc(*recs, (n + 1) * sizeof **recs);
		*counts = realloc(*counts, (n + 1) * sizeof **counts);
		(*recs)[n] = fields;
		(*counts)[n++] = nf;
		if (nf > *width)
			*width = nf;
	}
	return n;
}

static SQLRETURN load_table(Handle *s, const char *file)
{
	char path[PATH_MAX * 2], real[PATH_MAX];
	snprintf(path, sizeof path, "%s/%s", s->dbc->dir, file);
	FILE *f = sn_resolve(path, real, sizeof real) ? fopen(real, "rb") : NULL;
	if (!f)
		return fail(s, "42S02", "Table (file) not found: ", path);
	fseek(f, 0, SEEK_END);
	long size = ftell(f);
	char *text = malloc(size + 1);
	fseek(f, 0, SEEK_SET);
	size = (long)fread(text, 1, size, f);
	fclose(f);

	char ***recs;
	int *counts, width, n = parse_csv(text, text + size, &recs, &counts, &width);
	free(text);
	clear_result(s);
	s->cols = width;
	s->rows = n > 0 ? n - 1 : 0;
	s->names = calloc(width ? width : 1, sizeof *s->names);
	s->cells = calloc((size_t)s->rows * width + 1, sizeof *s->cells);
	for (int c = 0; c < width; c++) {
		char *name = c < counts[0] ? recs[0][c] : NULL;
		if (!name) {
			name = malloc(16);
			sprintf(name, "F%d", c + 1);
		}
		s->names[c] = name;
	}
	for (int r = 1; r < n; r++)
		for (int c = 0; c < counts[r]; c++)
			s->cells[(long)(r - 1) * width + c] = recs[r][c];
	for (int r = 0; r < n; r++)
		free(recs[r]);
	free(recs);
	free(counts);
	return SQL_SUCCESS;
}

static SQLRETURN put_string(const char *value, SQLPOINTER buf, SQLSMALLINT size, SQLSMALLINT *len)
{
	if (buf && size > 0)
		snprintf(buf, size, "%s", value);
	if (len)
		*len = (SQLSMALLINT)strlen(value);
	return buf && size <= (SQLSMALLINT)strlen(value) ? SQL_SUCCESS_WITH_INFO : SQL_SUCCESS;
}

/* Case-insensitive match of word at *p, followed by a space (or, for "*", anything). */
static int word(const char **p, const char *w)
{
	while (isspace((unsigned char)**p))
		(*p)++;
	size_t n = strlen(w);
	if (strncasecmp(*p, w, n) || (isalpha((unsigned char)*w) && !isspace((unsigned char)(*p)[n])))
		return 0;
	*p += n;
	return 1;
}

SQLRETURN SQL_API SQLAllocHandle(SQLSMALLINT type, SQLHANDLE input, SQLHANDLE *output)
{
	Handle *h = calloc(1, sizeof *h);
	h->row = h->gcol = -1;
	if (type == SQL_HANDLE_STMT)
		h->dbc = input;
	*output = h;
	return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLFreeHandle(SQLSMALLINT type, SQLHANDLE handle)
{
	clear_result(handle);
	free(handle);
	return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLSetEnvAttr(SQLHENV env, SQLINTEGER attr, SQLPOINTER value, SQLINTEGER len)
{
	return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLSetConnectAttr(SQLHDBC dbc, SQLINTEGER attr, SQLPOINTER value, SQLINTEGER len)
{
	return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLSetStmtAttr(SQLHSTMT stmt, SQLINTEGER attr, SQLPOINTER value, SQLINTEGER len)
{
	return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLDriverConnect(SQLHDBC hdbc, SQLHWND wnd, SQLCHAR *in, SQLSMALLINT inLen,
	SQLCHAR *out, SQLSMALLINT outMax, SQLSMALLINT *outLen, SQLUSMALLINT completion)
{
	Handle *dbc = hdbc;
	char conn[4096], dbq[PATH_MAX] = "", *p;
	struct stat st;
	snprintf(conn, sizeof conn, "%.*s", inLen == SQL_NTS ? (int)strlen((char *)in) : inLen, (char *)in);
	dbc->state[0] = 0;
	for (p = conn; *p; ) {
		char *eq = strchr(p, '='), *val, *stop;
		if (!eq)
			break;
		val = eq + 1;
		stop = *val == '{' ? strchr(++val, '}') : strchr(val, ';');
		if (!stop)
			stop = val + strlen(val);
		while (isspace((unsigned char)*p))
			p++;
		if (eq - p == 3 && !strncasecmp(p, "DBQ", 3))
			snprintf(dbq, sizeof dbq, "%.*s", (int)(stop - val), val);
		p = *stop == '}' ? stop + 1 : stop;
		if (*p == ';')
			p++;
	}
	if (!*dbq)
		return fail(dbc, "08001", "No Dbq folder in the connection string", NULL);
	if (!sn_resolve(dbq, dbc->dir, sizeof dbc->dir) || stat(dbc->dir, &st) || !S_ISDIR(st.st_mode))
		return fail(dbc, "08001", "Dbq is not a valid folder: ", dbq);
	if (out && outMax > 0)
		snprintf((char *)out, outMax, "%s", conn);
	if (outLen)
		*outLen = (SQLSMALLINT)strlen(conn);
	return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLGetInfo(SQLHDBC dbc, SQLUSMALLINT type, SQLPOINTER value, SQLSMALLINT size,
	SQLSMALLINT *len)
{
	((Handle *)dbc)->state[0] = 0;
	if (type != SQL_DRIVER_ODBC_VER)
		return fail(dbc, "HY096", "Information type not supported", NULL);
	return put_string("03.00", value, size, len);
}

SQLRETURN SQL_API SQLDisconnect(SQLHDBC dbc)
{
	return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLExecDirect(SQLHSTMT stmt, SQLCHAR *sql, SQLINTEGER len)
{
	Handle *s = stmt;
	char text[PATH_MAX + 64], table[PATH_MAX] = "";
	const char *p = text, *stop;
	snprintf(text, sizeof text, "%.*s", len == SQL_NTS ? (int)strlen((char *)sql) : (int)len, (char *)sql);
	s->state[0] = 0;
	if (word(&p, "select") && word(&p, "*") && word(&p, "from")) {
		while (isspace((unsigned char)*p))
			p++;
		if (*p == '[')
			stop = strchr(++p, ']');
		else
			for (stop = p; *stop && !isspace((unsigned char)*stop) && *stop != ';'; stop++)
				;
		if (stop && stop > p) {
			snprintf(table, sizeof table, "%.*s", (int)(stop - p), p);
			for (p = stop + (*stop == ']'); isspace((unsigned char)*p) || *p == ';'; p++)
				;
		}
	}
	if (!*table || *p)
		return fail(s, "42000", "Only \"select * from [file]\" is supported: ", text);
	return load_table(s, table);
}

SQLRETURN SQL_API SQLNumResultCols(SQLHSTMT stmt, SQLSMALLINT *count)
{
	*count = (SQLSMALLINT)((Handle *)stmt)->cols;
	return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLRowCount(SQLHSTMT stmt, SQLLEN *count)
{
	*count = -1;
	return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLColAttribute(SQLHSTMT stmt, SQLUSMALLINT col, SQLUSMALLINT field,
	SQLPOINTER text, SQLSMALLINT size, SQLSMALLINT *len, SQLLEN *num)
{
	Handle *s = stmt;
	SQLLEN n = 0;
	s->state[0] = 0;
	if (field == SQL_DESC_COUNT || field == SQL_COLUMN_COUNT)
		n = s->cols;
	else if (col < 1 || col > s->cols)
		return fail(s, "07009", "Invalid column number", NULL);
	switch (field) {
	case SQL_DESC_NAME: case SQL_COLUMN_NAME: case SQL_DESC_LABEL: case SQL_DESC_BASE_COLUMN_NAME:
		return put_string(s->names[col - 1], text, size, len);
	case SQL_DESC_TYPE: case SQL_DESC_CONCISE_TYPE:
		n = SQL_VARCHAR;
		break;
	case SQL_DESC_TYPE_NAME:
		return put_string("VARCHAR", text, size, len);
	case SQL_DESC_LENGTH: case SQL_COLUMN_LENGTH: case SQL_DESC_OCTET_LENGTH:
	case SQL_DESC_DISPLAY_SIZE: case SQL_COLUMN_PRECISION: case SQL_DESC_PRECISION:
		n = 255;
		break;
	case SQL_DESC_NULLABLE: case SQL_COLUMN_NULLABLE:
		n = SQL_NULLABLE;
		break;
	case SQL_DESC_SEARCHABLE:
		n = SQL_PRED_SEARCHABLE;
		break;
	case SQL_DESC_UNSIGNED:
		n = SQL_TRUE;
		break;
	case SQL_DESC_BASE_TABLE_NAME: case SQL_DESC_TABLE_NAME: case SQL_DESC_SCHEMA_NAME:
	case SQL_DESC_CATALOG_NAME: case SQL_DESC_LITERAL_PREFIX: case SQL_DESC_LITERAL_SUFFIX:
	case SQL_DESC_LOCAL_TYPE_NAME:
		return put_string("", text, size, len);
	}
	if (num)
		*num = n;
	return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLFetch(SQLHSTMT stmt)
{
	Handle *s = stmt;
	s->state[0] = 0;
	s->gcol = -1;
	if (s->row + 1 >= s->rows) {
		s->row = s->rows;
		return SQL_NO_DATA;
	}
	s->row++;
	return SQL_SUCCESS;
}

/* UTF-8 to UTF-16 (SQLWCHAR), *len in bytes. */
static char *to_wide(const char *u, size_t *len)
{
	size_t n = strlen(u), k = 0;
	SQLWCHAR *w = malloc((n + 1) * 2 * sizeof *w);
	for (const unsigned char *p = (const unsigned char *)u; *p; ) {
		unsigned long c = *p++;
		int more = c >= 0xf0 ? 3 : c >= 0xe0 ? 2 : c >= 0xc0 ? 1 : 0;
		c &= more ? 0x3f >> more : 0x7f;
		while (more-- && (*p & 0xc0) == 0x80)
			c = c << 6 | (*p++ & 0x3f);
		if (c >= 0x10000) {
			w[k++] = (SQLWCHAR)(0xd800 + ((c - 0x10000) >> 10));
			c = 0xdc00 + (c & 0x3ff);
		}
		w[k++] = (SQLWCHAR)c;
	}
	*len = k * sizeof *w;
	return (char *)w;
}

SQLRETURN SQL_API SQLGetData(SQLHSTMT stmt, SQLUSMALLINT col, SQLSMALLINT type,
	SQLPOINTER buf, SQLLEN size, SQLLEN *ind)
{
	Handle *s = stmt;
	s->state[0] = 0;
	if (s->row < 0 || s->row >= s->rows)
		return fail(s, "24000", "No current row", NULL);
	if (col < 1 || col > s->cols)
		return fail(s, "07009", "Invalid column number", NULL);
	if (type != SQL_C_CHAR && type != SQL_C_WCHAR && type != SQL_C_DEFAULT)
		return fail(s, "HY003", "Only character data is supported", NULL);
	const char *cell = s->cells[(long)s->row * s->cols + col - 1];
	size_t unit = type == SQL_C_WCHAR ? sizeof(SQLWCHAR) : 1;
	if (col != s->gcol) {
		free(s->gbuf);
		s->gbuf = NULL;
		s->gcol = col;
		s->gdone = 0;
		s->goff = s->glen = 0;
		if (cell && unit > 1)
			s->gbuf = to_wide(cell, &s->glen);
		else if (cell)
			s->glen = strlen(s->gbuf = strdup(cell));
	}
	if (s->gdone)
		return SQL_NO_DATA;
	if (!cell) {
		s->gdone = 1;
		*ind = SQL_NULL_DATA;
		return SQL_SUCCESS;
	}
	size_t left = s->glen - s->goff, room = size >= (SQLLEN)unit ? (size / unit - 1) * unit : 0;
	size_t n = left < room ? left : room;
	if (ind)
		*ind = (SQLLEN)left;
	if (buf && size >= (SQLLEN)unit) {
		memcpy(buf, s->gbuf + s->goff, n);
		memset((char *)buf + n, 0, unit);
	}
	s->goff += n;
	if (n < left) {
		snprintf(s->state, sizeof s->state, "01004");
		snprintf(s->msg, sizeof s->msg, "[TextODBC] String data, right truncated");
		return SQL_SUCCESS_WITH_INFO;
	}
	s->gdone = 1;
	return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLMoreResults(SQLHSTMT stmt)
{
	return SQL_NO_DATA;
}

SQLRETURN SQL_API SQLCloseCursor(SQLHSTMT stmt)
{
	clear_result(stmt);
	return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLFreeStmt(SQLHSTMT stmt, SQLUSMALLINT option)
{
	if (option == SQL_DROP)
		return SQLFreeHandle(SQL_HANDLE_STMT, stmt);
	if (option == SQL_CLOSE)
		clear_result(stmt);
	return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLGetDiagRec(SQLSMALLINT type, SQLHANDLE handle, SQLSMALLINT rec,
	SQLCHAR *state, SQLINTEGER *native, SQLCHAR *msg, SQLSMALLINT size, SQLSMALLINT *len)
{
	Handle *h = handle;
	if (rec != 1 || !h->state[0])
		return SQL_NO_DATA;
	if (state)
		strcpy((char *)state, h->state);
	if (native)
		*native = 0;
	return put_string(h->msg, msg, size, len);
}

SQLRETURN SQL_API SQLGetDiagField(SQLSMALLINT type, SQLHANDLE handle, SQLSMALLINT rec,
	SQLSMALLINT field, SQLPOINTER value, SQLSMALLINT size, SQLSMALLINT *len)
{
	Handle *h = handle;
	if (field == SQL_DIAG_NUMBER) {
		*(SQLINTEGER *)value = h->state[0] != 0;
		return SQL_SUCCESS;
	}
	if (rec != 1 || !h->state[0])
		return SQL_NO_DATA;
	switch (field) {
	case SQL_DIAG_SQLSTATE:
		return put_string(h->state, value, size, len);
	case SQL_DIAG_MESSAGE_TEXT:
		return put_string(h->msg, value, size, len);
	case SQL_DIAG_NATIVE:
		*(SQLINTEGER *)value = 0;
		return SQL_SUCCESS;
	}
	return SQL_NO_DATA;
}
