// Native runtime of the interpreter: every script value lives in native memory and the C# side
// calls the functions below by name (dlsym). Export names are OPERATION__TYPE[__TYPE...].
#include <algorithm>
#include <cmath>
#include <cstring>
#include <map>
#include <sstream>
#include <string>
#include <type_traits>
#include <vector>

#define API extern "C" __attribute__((visibility("default")))

using std::string;
template<class T> using vec = std::vector<T>;

struct TupleElement { string type; void* pointer = nullptr; }; // refers to a value owned elsewhere
struct ProgressBar { double value = 0; };                      // 0..1, filled by C++ modules

typedef vec<int> vector_int;
typedef vec<double> vector_double;
typedef vec<string> vector_string;
typedef vec<vector_int> vector_vector_int;
typedef vec<vector_double> vector_vector_double;
typedef vec<vector_string> vector_vector_string;
typedef vec<vector_vector_int> vector_vector_vector_int;
typedef vec<vector_vector_double> vector_vector_vector_double;
typedef vec<TupleElement> vector_TupleElement;
typedef std::map<string, int> map_string_int;
typedef std::map<string, double> map_string_double;
typedef std::map<string, string> map_string_string;
typedef std::map<string, vector_int> map_string_vector_int;
typedef std::map<string, vector_double> map_string_vector_double;
typedef void* LPVOID;
typedef void* pointerTo_int;
typedef void* pointerTo_double;
typedef void* pointerTo_string;
typedef void* pointerTo_vector_int;
typedef void* pointerTo_vector_double;
typedef void* pointerTo_vector_string;

#define NUMERIC_VECTORS(M) M(vector_int) M(vector_double) M(vector_vector_int) M(vector_vector_double) \
	M(vector_vector_vector_int) M(vector_vector_vector_double)
#define VECTORS(M) NUMERIC_VECTORS(M) M(vector_string) M(vector_vector_string)
#define MAPS(M) M(map_string_int) M(map_string_double) M(map_string_string) M(map_string_vector_int) \
	M(map_string_vector_double)
#define VALUES(M) M(int) M(double) M(string) VECTORS(M) MAPS(M)
#define HOLDERS(M) M(TupleElement) M(vector_TupleElement) M(LPVOID) M(pointerTo_int) M(pointerTo_double) \
	M(pointerTo_string) M(pointerTo_vector_int) M(pointerTo_vector_double) M(pointerTo_vector_string)

template<class T> constexpr int depth = 0; // number of vector_ prefixes
template<class T> constexpr int depth<vec<T>> = 1 + depth<T>;
template<class T> constexpr bool isMap = false;
template<class T> constexpr bool isMap<std::map<string, T>> = true;
template<class T> constexpr bool isString = std::is_same_v<T, string>;

// lifetime
#define LIFE(T) \
	API void* create__##T() { return new T(); } \
	API void delete__##T(void* p) { delete (T*)p; } \
	API void copy__##T(void* src, void* dst) { *(T*)dst = *(T*)src; }
VALUES(LIFE) HOLDERS(LIFE) LIFE(ProgressBar)

// serialization: scalars raw, strings NUL-terminated, containers int32 count then elements (maps: key, value)
template<class T> int dataSize(const T& x) {
	if constexpr (isString<T>) return (int)x.size() + 1;
	else if constexpr (isMap<T>) { int n = sizeof(int); for (auto& e : x) n += dataSize(e.first) + dataSize(e.second); return n; }
	else if constexpr (depth<T> > 0) { int n = sizeof(int); for (auto& e : x) n += dataSize(e); return n; }
	else return sizeof(T);
}
template<class T> void put(const T& x, char*& b) {
	if constexpr (isString<T>) { memcpy(b, x.c_str(), x.size() + 1); b += x.size() + 1; }
	else if constexpr (isMap<T>) { put((int)x.size(), b); for (auto& e : x) put(e.first, b), put(e.second, b); }
	else if constexpr (depth<T> > 0) { put((int)x.size(), b); for (auto& e : x) put(e, b); }
	else { memcpy(b, &x, sizeof x); b += sizeof x; }
}
template<class T> void take(T& x, const char*& b) {
	if constexpr (isString<T>) { x = b; b += x.size() + 1; }
	else if constexpr (isMap<T>) { int n; take(n, b); x.clear(); for (string k; 0 < n--;) take(k, b), take(x[k], b); }
	else if constexpr (depth<T> > 0) { int n; take(n, b); x.resize(std::max(n, 0)); for (auto& e : x) take(e, b); }
	else { memcpy(&x, b, sizeof x); b += sizeof x; }
}
#define SERIAL(T) \
	API int dataSize__##T(void* p) { return dataSize(*(T*)p); } \
	API void get__##T(void* p, void* buffer) { char* b = (char*)buffer; put(*(T*)p, b); } \
	API void set__##T(void* buffer, void* p) { const char* b = (const char*)buffer; take(*(T*)p, b); }
VALUES(SERIAL) SERIAL(ProgressBar)

// viewers: the type a viewer copies the value into, and the copy
#define VIEW(T) \
	API void* getTypeForTransfer__##T() { static string s = #T; return &s; } \
	API void transfer__##T(void* src, void*, void* dst) { *(T*)dst = *(T*)src; }
VIEW(int) VIEW(double) VIEW(string) NUMERIC_VECTORS(VIEW)
// the string viewer's text of strings in vectors and of maps: {a, b} and a line "key: value" for each entry
template<class T> string text(const T& x) {
	std::ostringstream o;
	if constexpr (isString<T>) o << x;
	else if constexpr (isMap<T>) for (auto& e : x) o << e.first << ": " << text(e.second) << "\n";
	else if constexpr (depth<T> > 0) { o << "{"; for (auto& e : x) o << (&e == &x[0] ? "" : ", ") << text(e); o << "}"; }
	else o << x;
	return o.str();
}
#define TEXT(T) \
	API void* getTypeForTransfer__##T() { static string s = "string"; return &s; } \
	API void transfer__##T(void* src, void*, void* dst) { *(string*)dst = text(*(T*)src); }
TEXT(vector_string) TEXT(vector_vector_string) MAPS(TEXT)
API void* getTypeForTransfer__ProgressBar() { static string s = "double"; return &s; }
API void transfer__ProgressBar(void* src, void*, void* dst) { *(double*)dst = ((ProgressBar*)src)->value; }

// containers: indexing grows vectors and inserts missing map keys; foreach reaches a map's values by their position
template<class V> auto& grow(V& v, int i) {
	i = std::max(i, 0);
	if ((int)v.size() <= i) v.resize(i + 1);
	return v[i];
}
#define VECTOR(T) \
	API int size__##T(void* v) { return (int)((T*)v)->size(); } \
	API void clear__##T(void* v) { ((T*)v)->clear(); } \
	API void* getByIndex__##T(void* v, void* index) { return &grow(*(T*)v, *(int*)index); }
VECTORS(VECTOR) VECTOR(vector_TupleElement)
#define MAP(T) \
	API int size__##T(void* m) { return (int)((T*)m)->size(); } \
	API void* getByIndex__##T(void* m, void* key) { return &(*(T*)m)[*(string*)key]; } \
	API void* getByPosition__##T(void* m, void* position) { return &std::next(((T*)m)->begin(), *(int*)position)->second; } \
	API void keys__##T(void* m, void* out) { \
		auto& keys = *(vector_string*)out; \
		keys.clear(); \
		for (auto& e : *(T*)m) keys.push_back(e.first); \
	}
MAPS(MAP)

// tuples
API void set__TupleElement(void* element, void* typeName, void* pointer) {
	auto& e = *(TupleElement*)element;
	e.type = (const char*)typeName;
	e.pointer = pointer;
}
API void* get__TupleElement_type(void* element) { return &((TupleElement*)element)->type; }
API void* get__TupleElement_pointer(void* element) { return ((TupleElement*)element)->pointer; }

// unary minus
API void minus__int(void* src, void* dst) { *(int*)dst = -*(int*)src; }
API void minus__double(void* src, void* dst) { *(double*)dst = -*(double*)src; }

// binary operators and compound assignment
template<class A, class B> constexpr bool bothInt = std::is_same_v<A, int> && std::is_same_v<B, int>;
#define INFIX(op, sym) template<class A, class B> auto f_##op(const A& a, const B& b) { return a sym b; }
INFIX(add, +) INFIX(sub, -) INFIX(mul, *)
#define COMPARE(op, sym) template<class A, class B> int f_##op(const A& a, const B& b) { return a sym b; }
COMPARE(eq, ==) COMPARE(ne, !=) COMPARE(lt, <) COMPARE(gt, >) COMPARE(le, <=) COMPARE(ge, >=)
template<class A, class B> auto f_div(A a, B b) {
	if constexpr (bothInt<A, B>) return b == 0 ? 0 : b == -1 ? (int)(0u - (unsigned)a) : a / b;
	else return a / b;
}
template<class A, class B> auto f_mod(A a, B b) {
	if constexpr (bothInt<A, B>) return b == 0 || b == -1 ? 0 : a % b;
	else return std::fmod((double)a, (double)b);
}
template<class A, class B> auto f_pow(A a, B b) {
	if constexpr (bothInt<A, B>) {
		if (b < 0) return a == 1 ? 1 : a == -1 ? (b & 1 ? -1 : 1) : 0;
		unsigned r = 1, x = a; // a^b modulo 2^32, as repeated multiplication would give
		for (; b; b >>= 1, x *= x) if (b & 1) r *= x;
		return (int)r;
	}
	else return std::pow((double)a, (double)b);
}
template<class A, class B> auto f_cwiseMul(const A& a, const B& b) {
	if constexpr (depth<A> > 0) {
		A r(std::min(a.size(), b.size()));
		for (size_t i = 0; i < r.size(); i++) r[i] = f_cwiseMul(a[i], b[i]);
		return r;
	}
	else return a * b;
}
#define BINARY(op, L, R, O) \
	API void op##__##L##__##R##__##O(void* a, void* b, void* out) { *(O*)out = (O)f_##op(*(L*)a, *(R*)b); }
#define ASSIGN(op, L, R, O) \
	API void assign_##op##__##L##__##R(void* left, void* right) { *(L*)left = (L)f_##op(*(L*)left, *(R*)right); }
#define NUMBERS(M, op, O) M(op, int, int, int) M(op, int, double, O) M(op, double, int, O) M(op, double, double, O)
#define ARITHMETIC(op) NUMBERS(BINARY, op, double) NUMBERS(ASSIGN, op, )
#define COMPARISON(op) NUMBERS(BINARY, op, int) BINARY(op, string, string, int)
ARITHMETIC(add) ARITHMETIC(sub) ARITHMETIC(mul) ARITHMETIC(div) ARITHMETIC(mod) NUMBERS(BINARY, pow, double)
COMPARISON(eq) COMPARISON(ne) COMPARISON(lt) COMPARISON(gt) COMPARISON(le) COMPARISON(ge)
BINARY(add, string, string, string) ASSIGN(add, string, string, )
API void and__int__int__int(void* a, void* b, void* out) { *(int*)out = *(int*)a & *(int*)b; }
#define SAME(M, op, T) M(op, T, T, T)
SAME(BINARY, cwiseMul, int) SAME(BINARY, cwiseMul, double) NUMBERS(ASSIGN, cwiseMul, )
SAME(BINARY, cwiseMul, vector_int) SAME(BINARY, cwiseMul, vector_double)
SAME(BINARY, cwiseMul, vector_vector_int) SAME(BINARY, cwiseMul, vector_vector_double)
SAME(ASSIGN, cwiseMul, vector_int) SAME(ASSIGN, cwiseMul, vector_double)

// transpose (ragged rows padded with 0)
template<class T> void transpose(const vec<vec<T>>& s, vec<vec<T>>& d) {
	size_t n = 0;
	for (auto& row : s) n = std::max(n, row.size());
	vec<vec<T>> t(n, vec<T>(s.size()));
	for (size_t i = 0; i < s.size(); i++)
		for (size_t j = 0; j < s[i].size(); j++) t[j][i] = s[i][j];
	d = std::move(t);
}
#define TRANSPOSE(T) API void transpose__##T##__##T(void* src, void* dst) { transpose(*(T*)src, *(T*)dst); }
TRANSPOSE(vector_vector_int) TRANSPOSE(vector_vector_double)

// matrix viewer: rows x cols x channels; no combo boxes since there are no deeper levels
template<class V> void shape(const V& v, int* s) {
	s[0] = 1, s[1] = (int)v.size(), s[2] = 1;
	if constexpr (depth<V> > 1) {
		s[0] = s[1], s[1] = 0, s[2] = depth<V> > 2 ? 0 : 1;
		for (auto& row : v) {
			s[1] = std::max(s[1], (int)row.size());
			if constexpr (depth<V> > 2) for (auto& p : row) s[2] = std::max(s[2], (int)p.size());
		}
	}
}
template<class V> int dim(void* v, int i) { int s[3]; shape(*(V*)v, s); return s[i]; }
template<class V> void data(const V& v, double* out) {
	int s[3];
	shape(v, s);
	std::fill(out, out + (size_t)s[0] * s[1] * s[2], 0.0);
	if constexpr (depth<V> == 1) std::copy(v.begin(), v.end(), out);
	else
		for (size_t y = 0; y < v.size(); y++)
			for (size_t x = 0; x < v[y].size(); x++)
				if constexpr (depth<V> == 2) out[y * s[1] + x] = v[y][x];
				else std::copy(v[y][x].begin(), v[y][x].end(), out + (y * s[1] + x) * s[2]);
}
#define MATRIX(V) \
	API int getNumberOfComboBoxes__##V(void*) { return 0; } \
	API void sizes__##V(void*, void*, void*) {} \
	API int rows__##V(void* v, void*) { return dim<V>(v, 0); } \
	API int cols__##V(void* v, void*) { return dim<V>(v, 1); } \
	API int channels__##V(void* v, void*) { return dim<V>(v, 2); } \
	API void data__##V(void* v, void*, void* out) { data(*(V*)v, (double*)out); }
NUMERIC_VECTORS(MATRIX)

// images: 32-bit BGRA from rows x cols x C doubles (R, G, B, A order)
enum { Standard, Zero_becomes_128, Normalization, Multiply_255, Jet_with_normalization };
static unsigned char clip(double v) { return v > 0 ? v < 255 ? (unsigned char)v : 255 : 0; }
template<int M, int C> void bitmap(const double* d, unsigned char* out, int rows, int cols, int stride) {
	double lo = HUGE_VAL, hi = -HUGE_VAL;
	if (M == Normalization || M == Jet_with_normalization) // jet: range of the first channel
		for (size_t i = 0, n = (size_t)rows * cols * C; i < n; i += M == Normalization ? 1 : C)
			lo = std::min(lo, d[i]), hi = std::max(hi, d[i]);
	double scale = hi > lo ? 1 / (hi - lo) : 0;
	auto f = [&](double v) {
		return M == Standard ? v : M == Zero_becomes_128 ? v + 128 : M == Multiply_255 ? v * 255 : (v - lo) * scale * 255;
	};
	for (int y = 0; y < rows; y++)
		for (int x = 0; x < cols; x++) {
			const double* p = d + ((size_t)y * cols + x) * C;
			unsigned char* q = out + (size_t)y * stride + x * 4;
			if (M == Jet_with_normalization) {
				double t = (p[0] - lo) * scale * 4;
				q[2] = clip((1.5 - std::fabs(t - 3)) * 255), q[1] = clip((1.5 - std::fabs(t - 2)) * 255);
				q[0] = clip((1.5 - std::fabs(t - 1)) * 255), q[3] = 255;
			}
			else {
				q[2] = clip(f(p[0])), q[1] = clip(f(p[C > 1 ? 1 : 0])), q[0] = C == 2 ? 0 : clip(f(p[C > 1 ? 2 : 0]));
				q[3] = C == 4 ? clip(f(p[C - 1])) : 255;
			}
		}
}
#define BITMAP(M, C) \
	API void bitmap__##M##__##C(double* data, unsigned char* out, int rows, int cols, int stride) { \
		bitmap<M, C>(data, out, rows, cols, stride); \
	}
#define BITMAPS(M) BITMAP(M, 1) BITMAP(M, 2) BITMAP(M, 3) BITMAP(M, 4)
BITMAPS(Standard) BITMAPS(Zero_becomes_128) BITMAPS(Normalization) BITMAPS(Multiply_255) BITMAPS(Jet_with_normalization)

// index into {none, SSE, SSE2, AVX, AVX2}
API int detectInstructionSupport() {
#if defined(__x86_64__) || defined(__i386__)
	__builtin_cpu_init();
	return __builtin_cpu_supports("avx2") ? 4 : __builtin_cpu_supports("avx") ? 3
		: __builtin_cpu_supports("sse2") ? 2 : __builtin_cpu_supports("sse") ? 1 : 0;
#else
	return 0;
#endif
}
