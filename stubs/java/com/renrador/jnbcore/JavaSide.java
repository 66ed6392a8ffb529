// Stand-in for the product's Java side (jnbcore): answers BELTATRAProxy's class questions over loopback TCP.
// Start: java [-Xmx<mem>] -cp jnbcore.jar:bcel.jar com.renrador.jnbcore.JavaSide <port> "<classpath entries joined by ';'>"
// Protocol: one request per connection. The client sends tab-separated lines and closes its sending side;
// the reply is "ok" and data lines, or "error<TAB>SimpleName<TAB>message"; then the connection closes.
package com.renrador.jnbcore;

import java.io.*;
import java.lang.reflect.*;
import java.net.*;
import java.nio.charset.StandardCharsets;
import java.nio.file.NoSuchFileException;
import java.util.*;
import java.util.jar.*;
import java.util.zip.ZipException;

public class JavaSide
{
	static URLClassLoader loader;

	public static void main(String[] args) throws Exception
	{
		int port = Integer.parseInt(args[0]);
		List<URL> urls = new ArrayList<>();
		for (String entry : (args.length > 1 ? args[1] : "").split(";"))
		{
			if (!entry.trim().isEmpty())
			{
				urls.add(new File(entry.trim()).toURI().toURL());
			}
		}
		loader = new URLClassLoader(urls.toArray(new URL[0]));
		ServerSocket server = new ServerSocket(port, 50, InetAddress.getLoopbackAddress());
		System.out.println("Java side listening on port " + port);
		System.out.flush();
		while (true)
		{
			Socket socket = server.accept();
			new Thread(() -> serve(socket)).start();
		}
	}

	static void serve(Socket socket)
	{
		try (Socket s = socket)
		{
			BufferedReader in = new BufferedReader(new InputStreamReader(s.getInputStream(), StandardCharsets.UTF_8));
			List<String[]> request = new ArrayList<>();
			for (String line = in.readLine(); line != null; line = in.readLine())
			{
				String[] fields = line.split("\t", -1);
				for (int i = 0; i < fields.length; i++)
				{
					fields[i] = unescape(fields[i]);
				}
				request.add(fields);
			}
			StringBuilder out = new StringBuilder("ok\n");
			try
			{
				answer(request, out);
			}
			catch (Throwable t)
			{
				String message = t.getMessage() != null ? t.getMessage() : String.valueOf(t.getCause());
				out.setLength(0);
				line(out, "error", errorName(t), message);
			}
			s.getOutputStream().write(out.toString().getBytes(StandardCharsets.UTF_8));
		}
		catch (IOException e)
		{
			System.err.println("Java side: " + e);
		}
	}

	// The names under which the .NET client throws Java errors.
	static String errorName(Throwable t)
	{
		if (t instanceof FileNotFoundException || t instanceof NoSuchFileException)
		{
			return "FileNotFoundException";
		}
		if (t instanceof ZipException)
		{
			return "JarFileLoadException";
		}
		return t instanceof IOException ? "IOException" : t.getClass().getSimpleName();
	}

	static void answer(List<String[]> request, StringBuilder out) throws Exception
	{
		String[] r = request.get(0);
		switch (r[0])
		{
			case "class":
				describe(Class.forName(r[1], true, loader), out);
				break;
			case "tree":
				for (String name : tree(Arrays.copyOfRange(r, 3, r.length), r[1].equals("1"), r[2].equals("1")))
				{
					line(out, name);
				}
				break;
			case "jar":
				for (String name : jarClasses(r[1]))
				{
					line(out, name);
				}
				break;
			case "proxyjar":
				ProxyWriter.write(request);
				break;
			default:
				throw new IllegalArgumentException("unknown request " + r[0]);
		}
	}

	// C modifiers flags(i=interface t=throwable e=enum); S superclass chain; I interface; E enum constant;
	// F modifiers name type [constant]; M name modifiers return varargs(0/1) params (name <init> for a constructor)
	static void describe(Class<?> c, StringBuilder out) throws Exception
	{
		String flags = (c.isInterface() ? "i" : "") + (Throwable.class.isAssignableFrom(c) ? "t" : "") + (c.isEnum() ? "e" : "");
		line(out, "C", Modifier.toString(c.getModifiers() & (Modifier.classModifiers() | Modifier.INTERFACE)), flags);
		for (Class<?> s = c.getSuperclass(); s != null; s = s.getSuperclass())
		{
			line(out, "S", s.getName());
		}
		for (Class<?> i : c.getInterfaces())
		{
			line(out, "I", i.getName());
		}
		if (c.isEnum())
		{
			for (Object e : c.getEnumConstants())
			{
				line(out, "E", ((Enum<?>)e).name());
			}
		}
		for (Field f : fields(c))
		{
			int mod = f.getModifiers();
			String mods = Modifier.toString(mod & Modifier.fieldModifiers());
			Class<?> t = f.getType();
			boolean constant = Modifier.isStatic(mod) && Modifier.isFinal(mod) && (t.isPrimitive() || t == String.class);
			if (constant)
			{
				Object v = f.get(null);
				line(out, "F", mods, f.getName(), t.getName(), v instanceof Character ? String.valueOf((int)(Character)v) : String.valueOf(v));
			}
			else
			{
				line(out, "F", mods, f.getName(), t.getName());
			}
		}
		for (Constructor<?> k : c.getConstructors())
		{
			line(out, "M", "<init>", Modifier.toString(k.getModifiers() & Modifier.constructorModifiers()), "void", k.isVarArgs() ? "1" : "0", names(k.getParameterTypes()));
		}
		for (Method m : methods(c))
		{
			line(out, "M", m.getName(), Modifier.toString(m.getModifiers() & Modifier.methodModifiers()), m.getReturnType().getName(), m.isVarArgs() ? "1" : "0", names(m.getParameterTypes()));
		}
	}

	static List<Field> fields(Class<?> c)
	{
		List<Field> list = new ArrayList<>();
		for (Field f : c.getDeclaredFields())
		{
			if (Modifier.isPublic(f.getModifiers()) && !f.isSynthetic())
			{
				list.add(f);
			}
		}
		return list;
	}

	static List<Method> methods(Class<?> c)
	{
		List<Method> list = new ArrayList<>();
		for (Method m : c.getDeclaredMethods())
		{
			if (Modifier.isPublic(m.getModifiers()) && !m.isSynthetic())
			{
				list.add(m);
			}
		}
		return list;
	}

	// The classes, with their superclasses and interfaces and, if supporting, every class their public signatures use, transitively.
	// A named class that cannot be loaded fails the request; a class that cannot be reflected on is listed but not followed
	// (its own class information then tells why).
	static Set<String> tree(String[] names, boolean supporting, boolean supers) throws Exception
	{
		Set<String> result = new LinkedHashSet<>();
		Deque<Class<?>> todo = new ArrayDeque<>();
		for (String name : names)
		{
			todo.add(Class.forName(name, false, loader));
		}
		while (!todo.isEmpty())
		{
			Class<?> c = todo.poll();
			while (c.isArray())
			{
				c = c.getComponentType();
			}
			if (c.isPrimitive() || !result.add(c.getName()) || !(supporting || supers))
			{
				continue;
			}
			try
			{
				List<Class<?>> used = new ArrayList<>(Arrays.asList(c.getInterfaces()));
				if (c.getSuperclass() != null)
				{
					used.add(c.getSuperclass());
				}
				if (supporting)
				{
					for (Field f : fields(c))
					{
						used.add(f.getType());
					}
					for (Constructor<?> k : c.getConstructors())
					{
						used.addAll(Arrays.asList(k.getParameterTypes()));
					}
					for (Method m : methods(c))
					{
						used.add(m.getReturnType());
						used.addAll(Arrays.asList(m.getParameterTypes()));
					}
				}
				todo.addAll(used);
			}
			catch (LinkageError e)
			{
				System.err.println("Java side: not following " + c.getName() + ": " + e);
			}
		}
		return result;
	}

	static List<String> jarClasses(String path) throws IOException
	{
		if (!new File(path).isFile())
		{
			throw new FileNotFoundException(path);
		}
		List<String> names = new ArrayList<>();
		try (JarFile jar = new JarFile(path))
		{
			for (JarEntry e : Collections.list(jar.entries()))
			{
				String n = e.getName();
				if (n.endsWith(".class") && !n.startsWith("META-INF/") && !n.endsWith("-info.class") && !n.matches(".*\\$[0-9].*"))
				{
					names.add(n.substring(0, n.length() - 6).replace('/', '.'));
				}
			}
		}
		return names;
	}

	static String names(Class<?>[] types)
	{
		StringJoiner j = new StringJoiner(",");
		for (Class<?> t : types)
		{
			j.add(t.getName());
		}
		return j.toString();
	}

	static void line(StringBuilder out, String... fields)
	{
		for (int i = 0; i < fields.length; i++)
		{
			String f = fields[i].replace("\\", "\\\\").replace("\t", "\\t").replace("\n", "\\n").replace("\r", "\\r");
			out.append(i == 0 ? "" : "\t").append(f);
		}
		out.append('\n');
	}

	static String unescape(String s)
	{
		StringBuilder b = new StringBuilder();
		for (int i = 0; i < s.length(); i++)
		{
			char ch = s.charAt(i);
			if (ch == '\\' && i + 1 < s.length())
			{
				ch = s.charAt(++i);
				ch = ch == 't' ? '\t' : ch == 'n' ? '\n' : ch == 'r' ? '\r' : ch;
			}
			b.append(ch);
		}
		return b.toString();
	}
}
